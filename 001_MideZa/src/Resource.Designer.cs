namespace MideZa {
    using System;
    
    
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Resource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resource() {
        }
        
        /// <summary>
        ///   このクラスで使用されているキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MideZa.Resource", typeof(Resource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   厳密に型指定されたこのリソース クラスを使用して、すべての資源検索に対する現在のスレッドの CurrentUICulture
        ///   プロパティをオーバーライドします。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   絶対値 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string AbsoluteValue {
            get {
                return ResourceManager.GetString("AbsoluteValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   加速タイマー に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string AccTimer {
            get {
                return ResourceManager.GetString("AccTimer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   初期値設定 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string AddInitVariable {
            get {
                return ResourceManager.GetString("AddInitVariable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   加算 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Addition {
            get {
                return ResourceManager.GetString("Addition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   アドレス に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Address {
            get {
                return ResourceManager.GetString("Address", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ネットワーク詳細設定 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string AdvancedSetting {
            get {
                return ResourceManager.GetString("AdvancedSetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   すべて に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string All {
            get {
                return ResourceManager.GetString("All", resourceCulture);
            }
        }
        
        /// <summary>
        ///   全IP に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string AllIP {
            get {
                return ResourceManager.GetString("AllIP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   通信を許可 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Allow {
            get {
                return ResourceManager.GetString("Allow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   既に、同名のプログラムが存在しています。プログラム名を変更してください。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string AlreadyExistMessage {
            get {
                return ResourceManager.GetString("AlreadyExistMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   アナログ制御 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string AnalogControl {
            get {
                return ResourceManager.GetString("AnalogControl", resourceCulture);
            }
        }
        
        /// <summary>
        ///   アナログ入力 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string AnalogInput {
            get {
                return ResourceManager.GetString("AnalogInput", resourceCulture);
            }
        }
        
        /// <summary>
        ///   アナログ入力点 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string AnalogInputPoint {
            get {
                return ResourceManager.GetString("AnalogInputPoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   アナログ出力 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string AnalogOutput {
            get {
                return ResourceManager.GetString("AnalogOutput", resourceCulture);
            }
        }
        
        /// <summary>
        ///   アナログ出力点 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string AnalogOutputPoint {
            get {
                return ResourceManager.GetString("AnalogOutputPoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   の間に挿入 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Append {
            get {
                return ResourceManager.GetString("Append", resourceCulture);
            }
        }
        
        /// <summary>
        ///   のあとに挿入 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string AppendProgram {
            get {
                return ResourceManager.GetString("AppendProgram", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ユーザ関数へ挿入 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string AppendUserFunction {
            get {
                return ResourceManager.GetString("AppendUserFunction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   配列 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Array {
            get {
                return ResourceManager.GetString("Array", resourceCulture);
            }
        }
        
        /// <summary>
        ///   移動平均 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ArrayAverageValue {
            get {
                return ResourceManager.GetString("ArrayAverageValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   配列の比較 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ArrayCompare {
            get {
                return ResourceManager.GetString("ArrayCompare", resourceCulture);
            }
        }
        
        /// <summary>
        ///   配列フィル に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ArrayFill {
            get {
                return ResourceManager.GetString("ArrayFill", resourceCulture);
            }
        }
        
        /// <summary>
        ///   配列の取得 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ArrayGet {
            get {
                return ResourceManager.GetString("ArrayGet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   移動 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ArrayMove {
            get {
                return ResourceManager.GetString("ArrayMove", resourceCulture);
            }
        }
        
        /// <summary>
        ///   演算 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ArrayOperation {
            get {
                return ResourceManager.GetString("ArrayOperation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   配列検索 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ArraySearch {
            get {
                return ResourceManager.GetString("ArraySearch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   配列設定 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ArraySet {
            get {
                return ResourceManager.GetString("ArraySet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   配列スワップ に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ArraySwap {
            get {
                return ResourceManager.GetString("ArraySwap", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ネットワーク詳細設定 を実行しますか？ に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string AskAdvancedSettingMessage {
            get {
                return ResourceManager.GetString("AskAdvancedSettingMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   全部の自動割付 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string AskAutoGenMessage1 {
            get {
                return ResourceManager.GetString("AskAutoGenMessage1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   以前に設定してあった メモリ割付 が失われます。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string AskAutoGenMessage2 {
            get {
                return ResourceManager.GetString("AskAutoGenMessage2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   メモリ割付は なし になります。実行しますか？ に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string AskAutoGenMessage3 {
            get {
                return ResourceManager.GetString("AskAutoGenMessage3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   を削除しますか？ に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string AskDeleteMessage {
            get {
                return ResourceManager.GetString("AskDeleteMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   プログラムを削除しますか？ に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string AskDeleteProgramMessage {
            get {
                return ResourceManager.GetString("AskDeleteProgramMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   変数を削除しますか？ に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string AskDeleteVariable {
            get {
                return ResourceManager.GetString("AskDeleteVariable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   データ書込を実行してもよろしいですか？ に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string AskDownloadMessage {
            get {
                return ResourceManager.GetString("AskDownloadMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   一致しないデータが検出されました。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string AskDownloadOldDataMessage {
            get {
                return ResourceManager.GetString("AskDownloadOldDataMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///    を実行してもよろしいですか？ に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string AskExecuteCommandMessage {
            get {
                return ResourceManager.GetString("AskExecuteCommandMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   既に、同名のプログラムが存在しています。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string AskImportMessage1 {
            get {
                return ResourceManager.GetString("AskImportMessage1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   上書きしてインポートしますか？ に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string AskImportMessage2 {
            get {
                return ResourceManager.GetString("AskImportMessage2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   データ書込で書いた メモリ割付 などの設定が失われます。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string AskResetMessage {
            get {
                return ResourceManager.GetString("AskResetMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   プロジェクトは編集中です。保存しますか？ に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string AskSaveProject {
            get {
                return ResourceManager.GetString("AskSaveProject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   選択された を削除しますか？ に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string AskSelectDeleteMessage {
            get {
                return ResourceManager.GetString("AskSelectDeleteMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   アトネーム に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string AtName {
            get {
                return ResourceManager.GetString("AtName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   メモリ割付 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string AutoGen {
            get {
                return ResourceManager.GetString("AutoGen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   単純移動平均 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string AverageMove {
            get {
                return ResourceManager.GetString("AverageMove", resourceCulture);
            }
        }
        
        /// <summary>
        ///   基本設定 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string BasicSetting {
            get {
                return ResourceManager.GetString("BasicSetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ビット8⇒バイト に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string BitEightToByte {
            get {
                return ResourceManager.GetString("BitEightToByte", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ビットシフト に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string BitMove {
            get {
                return ResourceManager.GetString("BitMove", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ビット演算 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string BitOperation {
            get {
                return ResourceManager.GetString("BitOperation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ビット位置 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string BitPos {
            get {
                return ResourceManager.GetString("BitPos", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ブロックモード に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string BlockMode {
            get {
                return ResourceManager.GetString("BlockMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   バイト⇒ビット8 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ByteToBitEight {
            get {
                return ResourceManager.GetString("ByteToBitEight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   バイト2⇒ワード に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ByteTwoToWord {
            get {
                return ResourceManager.GetString("ByteTwoToWord", resourceCulture);
            }
        }
        
        /// <summary>
        ///   校正 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Calibrate {
            get {
                return ResourceManager.GetString("Calibrate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   キャンセル に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   現在の変数のエイリアスのみを更新します。 データ書込 を実行して変更を反映してください。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ChanageNameMessage {
            get {
                return ResourceManager.GetString("ChanageNameMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   角度変換 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ChangeDegree {
            get {
                return ResourceManager.GetString("ChangeDegree", resourceCulture);
            }
        }
        
        /// <summary>
        ///   接続局 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Channel {
            get {
                return ResourceManager.GetString("Channel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   分類 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Classify {
            get {
                return ResourceManager.GetString("Classify", resourceCulture);
            }
        }
        
        /// <summary>
        ///   クリア に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Clear {
            get {
                return ResourceManager.GetString("Clear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   閉じる に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Close {
            get {
                return ResourceManager.GetString("Close", resourceCulture);
            }
        }
        
        /// <summary>
        ///   指定のポートは使用中のため、Closeに失敗しました。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ClosedDeviceMessage {
            get {
                return ResourceManager.GetString("ClosedDeviceMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   送信データ に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string CommData {
            get {
                return ResourceManager.GetString("CommData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   デバッグ実行中 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string CommDebugging {
            get {
                return ResourceManager.GetString("CommDebugging", resourceCulture);
            }
        }
        
        /// <summary>
        ///   コメント に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Comment {
            get {
                return ResourceManager.GetString("Comment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   通信フレーム種別 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string CommFrameKind {
            get {
                return ResourceManager.GetString("CommFrameKind", resourceCulture);
            }
        }
        
        /// <summary>
        ///   通信情報 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string CommInfo {
            get {
                return ResourceManager.GetString("CommInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   通信種別 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string CommKind {
            get {
                return ResourceManager.GetString("CommKind", resourceCulture);
            }
        }
        
        /// <summary>
        ///   通信設定 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string CommSetting {
            get {
                return ResourceManager.GetString("CommSetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   通信速度(bps) に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string CommSpeed {
            get {
                return ResourceManager.GetString("CommSpeed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   通信中 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string CommStatus {
            get {
                return ResourceManager.GetString("CommStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   通信状態 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string CommunicationStatus {
            get {
                return ResourceManager.GetString("CommunicationStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   会社名 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Company {
            get {
                return ResourceManager.GetString("Company", resourceCulture);
            }
        }
        
        /// <summary>
        ///   比較 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Compare {
            get {
                return ResourceManager.GetString("Compare", resourceCulture);
            }
        }
        
        /// <summary>
        ///   コンパイル中にエラーが発生しました。エラーリストを確認してください に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string CompileErrorMessage {
            get {
                return ResourceManager.GetString("CompileErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   データ書込用にコンパイル に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string CompileForDownload {
            get {
                return ResourceManager.GetString("CompileForDownload", resourceCulture);
            }
        }
        
        /// <summary>
        ///   コンパイルは正常に正常に終了しました。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string CompileOkMessage {
            get {
                return ResourceManager.GetString("CompileOkMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   コンパイル結果 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string CompileResult {
            get {
                return ResourceManager.GetString("CompileResult", resourceCulture);
            }
        }
        
        /// <summary>
        ///   パスワード(確認) に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ConfirmPassword {
            get {
                return ResourceManager.GetString("ConfirmPassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   此関数会覆盖ENO型引脚的赋值ENO=fase,将ENO的传递顺序中的后续设为假。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ConnectIonErrorENO {
            get {
                return ResourceManager.GetString("ConnectIonErrorENO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   此函数覆盖其他函数的 ENO 条件。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ConnectIonErrorFunction {
            get {
                return ResourceManager.GetString("ConnectIonErrorFunction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   コンソール に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Console {
            get {
                return ResourceManager.GetString("Console", resourceCulture);
            }
        }
        
        /// <summary>
        ///   制御と監視 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ControlAndSupervision {
            get {
                return ResourceManager.GetString("ControlAndSupervision", resourceCulture);
            }
        }
        
        /// <summary>
        ///   指定したコントローラが、接続の対象となりません。ネットワーク設定、基本設定、パラメータを確認してください。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ControllerCommErrorMessage {
            get {
                return ResourceManager.GetString("ControllerCommErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   コントローラ情報 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ControllerInfo {
            get {
                return ResourceManager.GetString("ControllerInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   コントローラ種別 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ControllerKind {
            get {
                return ResourceManager.GetString("ControllerKind", resourceCulture);
            }
        }
        
        /// <summary>
        ///   コントローラ設定 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ControllerSetting {
            get {
                return ResourceManager.GetString("ControllerSetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ラジアンから度への角度変換 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ConvertDegreeToRadian {
            get {
                return ResourceManager.GetString("ConvertDegreeToRadian", resourceCulture);
            }
        }
        
        /// <summary>
        ///   度からラジアンへの角度変換 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ConvertRadianToDegree {
            get {
                return ResourceManager.GetString("ConvertRadianToDegree", resourceCulture);
            }
        }
        
        /// <summary>
        ///   回数 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Count {
            get {
                return ResourceManager.GetString("Count", resourceCulture);
            }
        }
        
        /// <summary>
        ///   計数 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Counter {
            get {
                return ResourceManager.GetString("Counter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ＣＰＵ制御 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string CPUControl {
            get {
                return ResourceManager.GetString("CPUControl", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ＣＰＵ状態 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string CpuStatus {
            get {
                return ResourceManager.GetString("CpuStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   文件读取错误 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string CsvFileReadError {
            get {
                return ResourceManager.GetString("CsvFileReadError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   文件保存错误 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string CsvFileSaveError {
            get {
                return ResourceManager.GetString("CsvFileSaveError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   現在値 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string CurrentValue {
            get {
                return ResourceManager.GetString("CurrentValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   パリティ に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Databit {
            get {
                return ResourceManager.GetString("Databit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   データコピー に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string DataCopy {
            get {
                return ResourceManager.GetString("DataCopy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   データ種別 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string DataKind {
            get {
                return ResourceManager.GetString("DataKind", resourceCulture);
            }
        }
        
        /// <summary>
        ///   データ操作 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string DataOperation {
            get {
                return ResourceManager.GetString("DataOperation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   データ設定 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string DataSetting {
            get {
                return ResourceManager.GetString("DataSetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   日 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Day {
            get {
                return ResourceManager.GetString("Day", resourceCulture);
            }
        }
        
        /// <summary>
        ///   デバッグを開始 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string DebuggingStart {
            get {
                return ResourceManager.GetString("DebuggingStart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   デバック終了 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string DebuggingStop {
            get {
                return ResourceManager.GetString("DebuggingStop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   デクリメント に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Decrease {
            get {
                return ResourceManager.GetString("Decrease", resourceCulture);
            }
        }
        
        /// <summary>
        ///   リニアカウンタ に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string DecreaseCounter {
            get {
                return ResourceManager.GetString("DecreaseCounter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MS Gothic に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string DefaultFontName {
            get {
                return ResourceManager.GetString("DefaultFontName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   削除 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Delete {
            get {
                return ResourceManager.GetString("Delete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   プログラム削除 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string DeleteProgram {
            get {
                return ResourceManager.GetString("DeleteProgram", resourceCulture);
            }
        }
        
        /// <summary>
        ///   通信を禁止 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Deny {
            get {
                return ResourceManager.GetString("Deny", resourceCulture);
            }
        }
        
        /// <summary>
        ///   説明 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Description {
            get {
                return ResourceManager.GetString("Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   詳細設定 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string DetailSetting {
            get {
                return ResourceManager.GetString("DetailSetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   デジタル制御 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string DigitalContorl {
            get {
                return ResourceManager.GetString("DigitalContorl", resourceCulture);
            }
        }
        
        /// <summary>
        ///   デジタル入力 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string DigitalInput {
            get {
                return ResourceManager.GetString("DigitalInput", resourceCulture);
            }
        }
        
        /// <summary>
        ///   デジタル入力点 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string DigitalInputPoint {
            get {
                return ResourceManager.GetString("DigitalInputPoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   デジタル出力 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string DigitalOutput {
            get {
                return ResourceManager.GetString("DigitalOutput", resourceCulture);
            }
        }
        
        /// <summary>
        ///   デジタル出力点 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string DigitalOutputPoint {
            get {
                return ResourceManager.GetString("DigitalOutputPoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ダイレクト に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Direct {
            get {
                return ResourceManager.GetString("Direct", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Direct接続方式のみ、CJCC_OpenDirect_ComSettingクラス、CJCC_OpenDirect_ComSettingHex_ASCIIクラスを使ってください。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string DirectConnectFunctionError {
            get {
                return ResourceManager.GetString("DirectConnectFunctionError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   切断のパラメータがエラー o(TヘTo) に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string DisconnectParameterError {
            get {
                return ResourceManager.GetString("DisconnectParameterError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   除算 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Division {
            get {
                return ResourceManager.GetString("Division", resourceCulture);
            }
        }
        
        /// <summary>
        ///   データ書込 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Download {
            get {
                return ResourceManager.GetString("Download", resourceCulture);
            }
        }
        
        /// <summary>
        ///   プログラムデータの読込に失敗しました。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string DownloadErrorMessage {
            get {
                return ResourceManager.GetString("DownloadErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   データ書込に失敗しました。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string DownloadErrorMessage1 {
            get {
                return ResourceManager.GetString("DownloadErrorMessage1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   パスワードの設定に失敗しました。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string DownloadErrorMessage2 {
            get {
                return ResourceManager.GetString("DownloadErrorMessage2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   もう一度転送を実行して、プログラムが正しく転送されたことを確認してください。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string DownloadErrorMessage3 {
            get {
                return ResourceManager.GetString("DownloadErrorMessage3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   データ書込を正常に終了しました。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string DownloadOkMessage {
            get {
                return ResourceManager.GetString("DownloadOkMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ダブルワード⇒2ワード に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string DwordToWordTwo {
            get {
                return ResourceManager.GetString("DwordToWordTwo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   編集 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Edit {
            get {
                return ResourceManager.GetString("Edit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   編集できません。プログラムにオブジェクトが存在しません。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string EmptyEditMessage {
            get {
                return ResourceManager.GetString("EmptyEditMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   通信 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string EnableNeworkSetting {
            get {
                return ResourceManager.GetString("EnableNeworkSetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   暗号化 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Encryption {
            get {
                return ResourceManager.GetString("Encryption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   暗号化方式 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string EncryptionEngine {
            get {
                return ResourceManager.GetString("EncryptionEngine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   暗号キー に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string EncryptionKeyValue {
            get {
                return ResourceManager.GetString("EncryptionKeyValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   暗号化方式 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string EncryptionMode {
            get {
                return ResourceManager.GetString("EncryptionMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   暗号初期化値 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string EncryptionVectorValue {
            get {
                return ResourceManager.GetString("EncryptionVectorValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   同等演算 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Equal {
            get {
                return ResourceManager.GetString("Equal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   数组的下标不可以是条件值 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ErrArrayIndexCannotConditionValue {
            get {
                return ResourceManager.GetString("ErrArrayIndexCannotConditionValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   配列の添え字は浮動小数点で記述できません。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ErrArrayIndexCannotFloatingValue {
            get {
                return ResourceManager.GetString("ErrArrayIndexCannotFloatingValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   超過最大數組の寸法。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ErrExceedMaxDimension {
            get {
                return ResourceManager.GetString("ErrExceedMaxDimension", resourceCulture);
            }
        }
        
        /// <summary>
        ///   CCode字符串错误，请使用软件转换后重试 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ErrInCCode {
            get {
                return ResourceManager.GetString("ErrInCCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   编译程序转换中间件的时候错误请确认是否最初的C语言，出错的地方后如果错误或者用户函数的特殊情况只支持信发的对象或汇编程序 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ErrInIntermediateCode {
            get {
                return ResourceManager.GetString("ErrInIntermediateCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   发生编译错误。请修正程序代码后重新转换运算符 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ErrNotExistCompileCode {
            get {
                return ResourceManager.GetString("ErrNotExistCompileCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   数组定界的时候必须指定数量 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ErrNotSupportBlankArray {
            get {
                return ResourceManager.GetString("ErrNotSupportBlankArray", resourceCulture);
            }
        }
        
        /// <summary>
        ///   程序转换中错误使用未定义的 extern 的。请修正程序代码后重新转换运算符。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ErrNotSupportExtern {
            get {
                return ResourceManager.GetString("ErrNotSupportExtern", resourceCulture);
            }
        }
        
        /// <summary>
        ///   不支持程序转换中的函数原型。请修正程序代码后重新转换运算符 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ErrNotSupportFunctionPrototype {
            get {
                return ResourceManager.GetString("ErrNotSupportFunctionPrototype", resourceCulture);
            }
        }
        
        /// <summary>
        ///   程序转换中错误使用了未定标的 goto。请修正程序代码后重新转换运算符。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ErrNotSupportGoto {
            get {
                return ResourceManager.GetString("ErrNotSupportGoto", resourceCulture);
            }
        }
        
        /// <summary>
        ///   程序声明的声明的声明调用转换错误。请修正程序代码后重新转换运算符。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ErrNotSupportRegister {
            get {
                return ResourceManager.GetString("ErrNotSupportRegister", resourceCulture);
            }
        }
        
        /// <summary>
        ///   字符串类型的变量不能包括变量内字符串类型。请修正程序代码后重新转换运算符。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ErrNotSupportStringVar {
            get {
                return ResourceManager.GetString("ErrNotSupportStringVar", resourceCulture);
            }
        }
        
        /// <summary>
        ///   程序转换期间发生不支持的错误。请修改程序代码后再次执行转换。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ErrNotSupportStructEnum {
            get {
                return ResourceManager.GetString("ErrNotSupportStructEnum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   不支持typeof宣言。请修正程序代码后重新转换运算符。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ErrNotSupportTypedef {
            get {
                return ResourceManager.GetString("ErrNotSupportTypedef", resourceCulture);
            }
        }
        
        /// <summary>
        ///   错误 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ErrorMessage {
            get {
                return ResourceManager.GetString("ErrorMessage", resourceCulture);
            }
        }
        
        public static string ErrTypeSpec {
            get {
                return ResourceManager.GetString("ErrTypeSpec", resourceCulture);
            }
        }
        
        /// <summary>
        ///   字符串已被占用 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ErrVarAlreadyExist {
            get {
                return ResourceManager.GetString("ErrVarAlreadyExist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   データ書込データが容量Physic.Forget項目の最大サイズ以内です。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ExceedDownloadSizeMessage1 {
            get {
                return ResourceManager.GetString("ExceedDownloadSizeMessage1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   プログラムの容量が最大使用可能サイズに格納されました。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ExceedDownloadSizeMessage2 {
            get {
                return ResourceManager.GetString("ExceedDownloadSizeMessage2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Modbus RTUマスタのブロックが最大値を超過した場合、データ書込に失敗します。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ExceedMaxModbusBlock {
            get {
                return ResourceManager.GetString("ExceedMaxModbusBlock", resourceCulture);
            }
        }
        
        /// <summary>
        ///   接続するModbus RTUマスタが最大値を超過しました。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ExceedMaxModbusMaster {
            get {
                return ResourceManager.GetString("ExceedMaxModbusMaster", resourceCulture);
            }
        }
        
        /// <summary>
        ///   1024文字を超える、入力できません。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ExceedMaxSize1024 {
            get {
                return ResourceManager.GetString("ExceedMaxSize1024", resourceCulture);
            }
        }
        
        /// <summary>
        ///   500文字を超える、入力できません。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ExceedMaxSize500 {
            get {
                return ResourceManager.GetString("ExceedMaxSize500", resourceCulture);
            }
        }
        
        /// <summary>
        ///   プログラム 応答超過の上限を超えています。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ExceedProgramCountErrorMessage {
            get {
                return ResourceManager.GetString("ExceedProgramCountErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   交換 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Exchange {
            get {
                return ResourceManager.GetString("Exchange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   データ交換 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ExchangeData {
            get {
                return ResourceManager.GetString("ExchangeData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   指定したデータを送信できませんでした。通信状態を再確認してください。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ExecuteCommandErrorMessage {
            get {
                return ResourceManager.GetString("ExecuteCommandErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   指定したデータを送信しデータを受信しました。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ExecuteCommandOkMessage {
            get {
                return ResourceManager.GetString("ExecuteCommandOkMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   既にこのような変数が存在しています。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ExistVariableMessage {
            get {
                return ResourceManager.GetString("ExistVariableMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   指数 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Exponential {
            get {
                return ResourceManager.GetString("Exponential", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ファイルの保存に失敗しました。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string FileSaveErrorMessage {
            get {
                return ResourceManager.GetString("FileSaveErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   検索 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Find {
            get {
                return ResourceManager.GetString("Find", resourceCulture);
            }
        }
        
        /// <summary>
        ///   名の検索 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string FindName {
            get {
                return ResourceManager.GetString("FindName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   次を検索 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string FindNext {
            get {
                return ResourceManager.GetString("FindNext", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ファームウェアバージョン に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string FirmwareVersion {
            get {
                return ResourceManager.GetString("FirmwareVersion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   呼び出し に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Function {
            get {
                return ResourceManager.GetString("Function", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ファンクションブロック に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string FunctionBlock {
            get {
                return ResourceManager.GetString("FunctionBlock", resourceCulture);
            }
        }
        
        /// <summary>
        ///   呼出定義 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string FunctionDefine {
            get {
                return ResourceManager.GetString("FunctionDefine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   言語 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string FunctionLanguage {
            get {
                return ResourceManager.GetString("FunctionLanguage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ファンクション一覧 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string FunctionList {
            get {
                return ResourceManager.GetString("FunctionList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   関数名 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string FunctionName {
            get {
                return ResourceManager.GetString("FunctionName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ゲートウエイ に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Gateway {
            get {
                return ResourceManager.GetString("Gateway", resourceCulture);
            }
        }
        
        /// <summary>
        ///   グローバル変数 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string GlobalVariable {
            get {
                return ResourceManager.GetString("GlobalVariable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   より大きい演算 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Greater {
            get {
                return ResourceManager.GetString("Greater", resourceCulture);
            }
        }
        
        /// <summary>
        ///   以上演算 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string GreaterOrEqual {
            get {
                return ResourceManager.GetString("GreaterOrEqual", resourceCulture);
            }
        }
        
        /// <summary>
        ///   時 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Hour {
            get {
                return ResourceManager.GetString("Hour", resourceCulture);
            }
        }
        
        /// <summary>
        ///   即時 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ImmediateSave {
            get {
                return ResourceManager.GetString("ImmediateSave", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ファイルアップロード: ファイルが含まれる に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string IncludeUploadFile {
            get {
                return ResourceManager.GetString("IncludeUploadFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   インクリメント に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Increase {
            get {
                return ResourceManager.GetString("Increase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   リングカウンタ に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string IncreaseCounter {
            get {
                return ResourceManager.GetString("IncreaseCounter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   グローバル変数(入力・出力) に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string InGloablVariable {
            get {
                return ResourceManager.GetString("InGloablVariable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   初期値 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string InitValue {
            get {
                return ResourceManager.GetString("InitValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   初期値 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string InitValueCountError1 {
            get {
                return ResourceManager.GetString("InitValueCountError1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   配列に対する初期値がありません。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string InitValueCountError2 {
            get {
                return ResourceManager.GetString("InitValueCountError2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   初期値 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string InitValueCountError3 {
            get {
                return ResourceManager.GetString("InitValueCountError3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   初期値 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string InitValueCountError4 {
            get {
                return ResourceManager.GetString("InitValueCountError4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ローカル変数(入力・出力) に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string InLocalVariable {
            get {
                return ResourceManager.GetString("InLocalVariable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   入力 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Input {
            get {
                return ResourceManager.GetString("Input", resourceCulture);
            }
        }
        
        /// <summary>
        ///   で始まる不正なアドレスが用いられています。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string InputAddressError {
            get {
                return ResourceManager.GetString("InputAddressError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   アドレス形式が正しくありません。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string InputAddressFormatErrorMessage {
            get {
                return ResourceManager.GetString("InputAddressFormatErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   未入力のアドレスがあります。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string InputAddressRange {
            get {
                return ResourceManager.GetString("InputAddressRange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   デジタル入力点数(入力+512レジスタ)が※に指定した64の倍数を超えています。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string InputDICountErrorMessage {
            get {
                return ResourceManager.GetString("InputDICountErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   デジタル出力点数 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string InputDOCountErrorMessage {
            get {
                return ResourceManager.GetString("InputDOCountErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   暗号キーは半角英数のみ入力できます。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string InputEncryptionKeyErrorMessage {
            get {
                return ResourceManager.GetString("InputEncryptionKeyErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   暗号初期化値は半角英数のみ入力できます。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string InputEncryptionVectorErrorMessage {
            get {
                return ResourceManager.GetString("InputEncryptionVectorErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   終了を挿入してください B.說這個檔案是由化。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string InputEndErrorMessage {
            get {
                return ResourceManager.GetString("InputEndErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   範囲を超えて値を入力できません。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string InputExceedMessage {
            get {
                return ResourceManager.GetString("InputExceedMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   呼出情報設定の画面で ... の関数を選び、線で結んで下さい。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string InputFunctionMessage {
            get {
                return ResourceManager.GetString("InputFunctionMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ポート番号は10240～65535の整数で入力してください。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string InputNumberInternalData {
            get {
                return ResourceManager.GetString("InputNumberInternalData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   セーブした変数初期値データのフォーマットが有効ではありません。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string InputNumberMessage {
            get {
                return ResourceManager.GetString("InputNumberMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   現在のパスワード に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string InputOldPassword {
            get {
                return ResourceManager.GetString("InputOldPassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   パラメータ に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string InputParameter {
            get {
                return ResourceManager.GetString("InputParameter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   パスワード に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string InputPassword {
            get {
                return ResourceManager.GetString("InputPassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   パスワードを下記様式に従って入力して下さい。　　 英数: 大文字小文字は区別します に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string InputPasswordMessage {
            get {
                return ResourceManager.GetString("InputPasswordMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   プログラム名は必ず入力してください。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string InputProgramMessage {
            get {
                return ResourceManager.GetString("InputProgramMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   プロジェクト名は必ず入力してください。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string InputProjectNameMessage {
            get {
                return ResourceManager.GetString("InputProjectNameMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   入力変数 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string InputVariableMessage {
            get {
                return ResourceManager.GetString("InputVariableMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   コイルは、プログラムの中で１個しか使えません。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string InsertObjectCoilErrorMessage {
            get {
                return ResourceManager.GetString("InsertObjectCoilErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   関数は２つ以上の命令接点と結ぶことができません。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string InsertObjectDuplicateErrorMessage {
            get {
                return ResourceManager.GetString("InsertObjectDuplicateErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   命令接点は１つの関数にしか接続出来ません。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string InsertObjectExistErrorMessage {
            get {
                return ResourceManager.GetString("InsertObjectExistErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   関数にOUT(出力)に命令接点が結ばれていませんので、異常データ書込できません。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string InsertObjectOutputErrorMessage {
            get {
                return ResourceManager.GetString("InsertObjectOutputErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   命令接点がコイルに接続されていません。右に「－（」のあるところ）に置かないと出来ません。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string InsertObjectPosErrorMessage {
            get {
                return ResourceManager.GetString("InsertObjectPosErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   命令接点がコイルに接続されていません。右に「－（」のあるところ）に置かないと、データ書込時に異常データ が発生します。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string InsertObjectPosErrorMessage1 {
            get {
                return ResourceManager.GetString("InsertObjectPosErrorMessage1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   システム変数 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string InSystemVariable {
            get {
                return ResourceManager.GetString("InSystemVariable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   内部メモリ 容量 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string InternalMemoryCount {
            get {
                return ResourceManager.GetString("InternalMemoryCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   IPアドレス に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string IPAddress {
            get {
                return ResourceManager.GetString("IPAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   種別 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Kind {
            get {
                return ResourceManager.GetString("Kind", resourceCulture);
            }
        }
        
        /// <summary>
        ///   LAN1 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string LAN1 {
            get {
                return ResourceManager.GetString("LAN1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   LAN2 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string LAN2 {
            get {
                return ResourceManager.GetString("LAN2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   言語 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Language {
            get {
                return ResourceManager.GetString("Language", resourceCulture);
            }
        }
        
        /// <summary>
        ///   未満演算 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Less {
            get {
                return ResourceManager.GetString("Less", resourceCulture);
            }
        }
        
        /// <summary>
        ///   以下演算 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string LessOrEqual {
            get {
                return ResourceManager.GetString("LessOrEqual", resourceCulture);
            }
        }
        
        /// <summary>
        ///   上下限 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Limit {
            get {
                return ResourceManager.GetString("Limit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ローカル変数 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string LocalVariable {
            get {
                return ResourceManager.GetString("LocalVariable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ローカル変数(入力・出力)は中間表現を禁止しています。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string LocalVariableControlError {
            get {
                return ResourceManager.GetString("LocalVariableControlError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   照合 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Lookup {
            get {
                return ResourceManager.GetString("Lookup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   最大 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Max {
            get {
                return ResourceManager.GetString("Max", resourceCulture);
            }
        }
        
        /// <summary>
        ///   TCP接続数 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MaxConnections {
            get {
                return ResourceManager.GetString("MaxConnections", resourceCulture);
            }
        }
        
        /// <summary>
        ///   最大サイズ に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MaxCount {
            get {
                return ResourceManager.GetString("MaxCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   最大値 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Maximum {
            get {
                return ResourceManager.GetString("Maximum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   メモリ に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Memory {
            get {
                return ResourceManager.GetString("Memory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   メモリアドレス に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MemoryAddress {
            get {
                return ResourceManager.GetString("MemoryAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   メモリ種別 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MemoryKind {
            get {
                return ResourceManager.GetString("MemoryKind", resourceCulture);
            }
        }
        
        /// <summary>
        ///   M記憶 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MemoryM {
            get {
                return ResourceManager.GetString("MemoryM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   このソフトについて に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MenuAbout {
            get {
                return ResourceManager.GetString("MenuAbout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   閉じる に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MenuClose {
            get {
                return ResourceManager.GetString("MenuClose", resourceCulture);
            }
        }
        
        /// <summary>
        ///   すべて中止 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MenuCloseAll {
            get {
                return ResourceManager.GetString("MenuCloseAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   コンパイル に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MenuCompile {
            get {
                return ResourceManager.GetString("MenuCompile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   コンソールを表示 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MenuConsole {
            get {
                return ResourceManager.GetString("MenuConsole", resourceCulture);
            }
        }
        
        /// <summary>
        ///   コピー に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MenuCopy {
            get {
                return ResourceManager.GetString("MenuCopy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   切り取り に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MenuCut {
            get {
                return ResourceManager.GetString("MenuCut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   デバッグ に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MenuDebugging {
            get {
                return ResourceManager.GetString("MenuDebugging", resourceCulture);
            }
        }
        
        /// <summary>
        ///   削除 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MenuDelete {
            get {
                return ResourceManager.GetString("MenuDelete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   データ書込 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MenuDownload {
            get {
                return ResourceManager.GetString("MenuDownload", resourceCulture);
            }
        }
        
        /// <summary>
        ///   編集 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MenuEdit {
            get {
                return ResourceManager.GetString("MenuEdit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ALRATRA Studio の終了 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MenuExit {
            get {
                return ResourceManager.GetString("MenuExit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ファイル に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MenuFile {
            get {
                return ResourceManager.GetString("MenuFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   検索 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MenuFind {
            get {
                return ResourceManager.GetString("MenuFind", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ヘルプ に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MenuHelp {
            get {
                return ResourceManager.GetString("MenuHelp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   すべて非表示 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MenuHideAll {
            get {
                return ResourceManager.GetString("MenuHideAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   メモリ に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MenuMemory {
            get {
                return ResourceManager.GetString("MenuMemory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   新規ファイル に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MenuNewFile {
            get {
                return ResourceManager.GetString("MenuNewFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   オンライン に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MenuOnline {
            get {
                return ResourceManager.GetString("MenuOnline", resourceCulture);
            }
        }
        
        /// <summary>
        ///   開く に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MenuOpen {
            get {
                return ResourceManager.GetString("MenuOpen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   貼り付け に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MenuPaste {
            get {
                return ResourceManager.GetString("MenuPaste", resourceCulture);
            }
        }
        
        /// <summary>
        ///   やり直し に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MenuRedo {
            get {
                return ResourceManager.GetString("MenuRedo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   上書き保存 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MenuSave {
            get {
                return ResourceManager.GetString("MenuSave", resourceCulture);
            }
        }
        
        /// <summary>
        ///   名前を付けて保存 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MenuSaveAs {
            get {
                return ResourceManager.GetString("MenuSaveAs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &amp;通信設定 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MenuSetComm {
            get {
                return ResourceManager.GetString("MenuSetComm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   コントローラ設定 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MenuSetController {
            get {
                return ResourceManager.GetString("MenuSetController", resourceCulture);
            }
        }
        
        /// <summary>
        ///   すべて表示 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MenuShowAll {
            get {
                return ResourceManager.GetString("MenuShowAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ツール に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MenuTool {
            get {
                return ResourceManager.GetString("MenuTool", resourceCulture);
            }
        }
        
        /// <summary>
        ///   元に戻す に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MenuUndo {
            get {
                return ResourceManager.GetString("MenuUndo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   データ読出 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MenuUpload {
            get {
                return ResourceManager.GetString("MenuUpload", resourceCulture);
            }
        }
        
        /// <summary>
        ///   リアルタイムデータ表示 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MenuValueView {
            get {
                return ResourceManager.GetString("MenuValueView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   表示 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MenuView {
            get {
                return ResourceManager.GetString("MenuView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   コントローラ情報 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MenuViewControllerInfo {
            get {
                return ResourceManager.GetString("MenuViewControllerInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   データ番号 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MenuViewNumber {
            get {
                return ResourceManager.GetString("MenuViewNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   プロジェクト に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MenuViewProject {
            get {
                return ResourceManager.GetString("MenuViewProject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   最小 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Min {
            get {
                return ResourceManager.GetString("Min", resourceCulture);
            }
        }
        
        /// <summary>
        ///   最小値 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Minimum {
            get {
                return ResourceManager.GetString("Minimum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   分 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Minute {
            get {
                return ResourceManager.GetString("Minute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   確認用パスワードが一致しません。確認用パスワードを正しく入力して下さい。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MismatchPasswordMessage {
            get {
                return ResourceManager.GetString("MismatchPasswordMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   M記憶 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MMemory {
            get {
                return ResourceManager.GetString("MMemory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   M記憶先頭 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MMemoryAddress {
            get {
                return ResourceManager.GetString("MMemoryAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   M記憶詳細設定 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string MMemorySetting {
            get {
                return ResourceManager.GetString("MMemorySetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Modbus先頭アドレス に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ModbusAddress {
            get {
                return ResourceManager.GetString("ModbusAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Modbusポイント に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ModbusCount {
            get {
                return ResourceManager.GetString("ModbusCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Modbus先頭アドレス に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ModbusStart {
            get {
                return ResourceManager.GetString("ModbusStart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   機種名 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ModelName {
            get {
                return ResourceManager.GetString("ModelName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   変更 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Modify {
            get {
                return ResourceManager.GetString("Modify", resourceCulture);
            }
        }
        
        /// <summary>
        ///   プログラム変更 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ModifyProgram {
            get {
                return ResourceManager.GetString("ModifyProgram", resourceCulture);
            }
        }
        
        /// <summary>
        ///   プログラム名称変更 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ModifyProgramName {
            get {
                return ResourceManager.GetString("ModifyProgramName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   月 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Month {
            get {
                return ResourceManager.GetString("Month", resourceCulture);
            }
        }
        
        /// <summary>
        ///   乗算 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Multiply {
            get {
                return ResourceManager.GetString("Multiply", resourceCulture);
            }
        }
        
        /// <summary>
        ///   名称 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Name {
            get {
                return ResourceManager.GetString("Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   名称 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string NameIs {
            get {
                return ResourceManager.GetString("NameIs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ネットワーク詳細設定 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string NetworkAdvancedSetting {
            get {
                return ResourceManager.GetString("NetworkAdvancedSetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ネットワークブロック に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string NetworkBlock {
            get {
                return ResourceManager.GetString("NetworkBlock", resourceCulture);
            }
        }
        
        /// <summary>
        ///   新規作成 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string NewFile {
            get {
                return ResourceManager.GetString("NewFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   現在の言語、通信情報、コントロール&amp;モニター設定などの変更をプロジェクトファイルに保存するには、ファイルメニューの保存を実行して下さい に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string NewFileVersionMessage {
            get {
                return ResourceManager.GetString("NewFileVersionMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   新しいパスワード に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string NewPassword {
            get {
                return ResourceManager.GetString("NewPassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   デバッグ未実行 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string NoDebugging {
            get {
                return ResourceManager.GetString("NoDebugging", resourceCulture);
            }
        }
        
        /// <summary>
        ///   データ書込不要 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string NoDownloadData {
            get {
                return ResourceManager.GetString("NoDownloadData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   オフライン に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string NotConnected {
            get {
                return ResourceManager.GetString("NotConnected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   無等演算 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string NotEqual {
            get {
                return ResourceManager.GetString("NotEqual", resourceCulture);
            }
        }
        
        /// <summary>
        ///   対象のプログラムは存在しません。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string NotExist {
            get {
                return ResourceManager.GetString("NotExist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   コンパイルデータが存在しません。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string NotExistCompileData {
            get {
                return ResourceManager.GetString("NotExistCompileData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ファイル/フォルダを見つけることが, ライブラリのインポートに失敗しました。入力した名称を確認してください。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string NotExistFile {
            get {
                return ResourceManager.GetString("NotExistFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   関数一覧内に存在しない関数が使用されています。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string NotExistFunction {
            get {
                return ResourceManager.GetString("NotExistFunction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   関数詳細設定で入力した名称が存在しません。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string NotExistFunctionUsedError {
            get {
                return ResourceManager.GetString("NotExistFunctionUsedError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ファイル読み出しはありません。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string NotExistUploadDataMessage {
            get {
                return ResourceManager.GetString("NotExistUploadDataMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   描画対象となるリアルタイムデータが存在しません。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string NotExistValueViewData {
            get {
                return ResourceManager.GetString("NotExistValueViewData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   追加インクルードファイルが見つからない。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string NotFoundIncluded {
            get {
                return ResourceManager.GetString("NotFoundIncluded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   関数の詳細で入力した名称が存在しません。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string NotFoundObject {
            get {
                return ResourceManager.GetString("NotFoundObject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「START」文が見つかりません。確認して下さい。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string NotFoundString {
            get {
                return ResourceManager.GetString("NotFoundString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   変更前のパスワードが一致しません。正しい変更前のパスワードを入力して下さい。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string NotMatchPasswordMessage {
            get {
                return ResourceManager.GetString("NotMatchPasswordMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   未保存 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string NotSave {
            get {
                return ResourceManager.GetString("NotSave", resourceCulture);
            }
        }

        /// <summary>
        ///   未使用 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string NotUse {
            get {
                return ResourceManager.GetString("NotUse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   番号 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Number {
            get {
                return ResourceManager.GetString("Number", resourceCulture);
            }
        }
        
        /// <summary>
        ///   数値計算 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string NumericalCalculation {
            get {
                return ResourceManager.GetString("NumericalCalculation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Object Name に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ObjectName {
            get {
                return ResourceManager.GetString("ObjectName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   OK に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Ok {
            get {
                return ResourceManager.GetString("Ok", resourceCulture);
            }
        }
        
        /// <summary>
        ///   通信サマリ に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string OnCount {
            get {
                return ResourceManager.GetString("OnCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   オンライン時間 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string OnlineTime {
            get {
                return ResourceManager.GetString("OnlineTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「空行」以外の文を入力して下さい。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string OnlyEmptyLineMessage {
            get {
                return ResourceManager.GetString("OnlyEmptyLineMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   開く に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Open {
            get {
                return ResourceManager.GetString("Open", resourceCulture);
            }
        }
        
        /// <summary>
        ///   演算 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Operation {
            get {
                return ResourceManager.GetString("Operation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   範囲外 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string OutOfRange {
            get {
                return ResourceManager.GetString("OutOfRange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   配列数が長さの範囲を超えることはできません。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string OutofRangeArrayCount {
            get {
                return ResourceManager.GetString("OutofRangeArrayCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   各設定項目の最大使用可能サイズを超過します。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string OutOfRangeCount {
            get {
                return ResourceManager.GetString("OutOfRangeCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   自動割付した時にメモリ容量(プログラム効率)は 内部メモリ容量, 結果を超えてしまいました。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string OutOfRangeInternalData {
            get {
                return ResourceManager.GetString("OutOfRangeInternalData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   画面外例外エラー。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string OutofScreenError {
            get {
                return ResourceManager.GetString("OutofScreenError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   出力 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string OutputParameter {
            get {
                return ResourceManager.GetString("OutputParameter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   これ以上オブジェクトを置けません。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string OverlayObjectError {
            get {
                return ResourceManager.GetString("OverlayObjectError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   パディングモード に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string PaddingMode {
            get {
                return ResourceManager.GetString("PaddingMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Databit に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Parity {
            get {
                return ResourceManager.GetString("Parity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   周期 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Period {
            get {
                return ResourceManager.GetString("Period", resourceCulture);
            }
        }
        
        /// <summary>
        ///   小数点以下桁数 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Point {
            get {
                return ResourceManager.GetString("Point", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ポイント数 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string PointCount {
            get {
                return ResourceManager.GetString("PointCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   I/Oポイント数(合計) に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string PointCountSum {
            get {
                return ResourceManager.GetString("PointCountSum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ポート番号 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Port {
            get {
                return ResourceManager.GetString("Port", resourceCulture);
            }
        }
        
        /// <summary>
        ///   プログラム に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Program {
            get {
                return ResourceManager.GetString("Program", resourceCulture);
            }
        }
        
        /// <summary>
        ///   プログラムに関する情報 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ProgramInfo {
            get {
                return ResourceManager.GetString("ProgramInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   プログラム名 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ProgramName {
            get {
                return ResourceManager.GetString("ProgramName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   プログラム名称 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ProgramName2 {
            get {
                return ResourceManager.GetString("ProgramName2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   プログラムバージョン に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ProgramVersion {
            get {
                return ResourceManager.GetString("ProgramVersion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   プロジェクト に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Project {
            get {
                return ResourceManager.GetString("Project", resourceCulture);
            }
        }
        
        /// <summary>
        ///   プロジェクト説明 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ProjectDescription {
            get {
                return ResourceManager.GetString("ProjectDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   プロジェクト名 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ProjectName {
            get {
                return ResourceManager.GetString("ProjectName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   同じ名前のプロジェクトがあります。上書きしますか？ に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ProjectOverwriteMessage {
            get {
                return ResourceManager.GetString("ProjectOverwriteMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   プロジェクトパス に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ProjectPath {
            get {
                return ResourceManager.GetString("ProjectPath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   通信プロトコル に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Protocol {
            get {
                return ResourceManager.GetString("Protocol", resourceCulture);
            }
        }
        
        /// <summary>
        ///   パルス に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Pulse {
            get {
                return ResourceManager.GetString("Pulse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   参照先アドレス に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ReferenceAddress {
            get {
                return ResourceManager.GetString("ReferenceAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   剰余 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Remainder {
            get {
                return ResourceManager.GetString("Remainder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   置き換え に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Replace {
            get {
                return ResourceManager.GetString("Replace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   すべて置換 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ReplaceAll {
            get {
                return ResourceManager.GetString("ReplaceAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   件変更しました。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ReplacedMessage {
            get {
                return ResourceManager.GetString("ReplacedMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   名称置換 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ReplaceName {
            get {
                return ResourceManager.GetString("ReplaceName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   リセット に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Reset {
            get {
                return ResourceManager.GetString("Reset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   距離計数 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string RingCounter {
            get {
                return ResourceManager.GetString("RingCounter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   左回転 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string RotateLeft {
            get {
                return ResourceManager.GetString("RotateLeft", resourceCulture);
            }
        }
        
        /// <summary>
        ///   右回転 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string RotateRight {
            get {
                return ResourceManager.GetString("RotateRight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   実行 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Run {
            get {
                return ResourceManager.GetString("Run", resourceCulture);
            }
        }
        
        /// <summary>
        ///   上書き保存 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Save {
            get {
                return ResourceManager.GetString("Save", resourceCulture);
            }
        }
        
        /// <summary>
        ///   名前を付けて保存 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string SaveAs {
            get {
                return ResourceManager.GetString("SaveAs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   コンパイルのためにファイル保存 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string SaveFileForCompile {
            get {
                return ResourceManager.GetString("SaveFileForCompile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   保存は正常に終了しました。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string SaveOK {
            get {
                return ResourceManager.GetString("SaveOK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   順演算 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Scale {
            get {
                return ResourceManager.GetString("Scale", resourceCulture);
            }
        }
        
        /// <summary>
        ///   スキャンプログラム に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ScanProgram {
            get {
                return ResourceManager.GetString("ScanProgram", resourceCulture);
            }
        }
        
        /// <summary>
        ///   秒 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Second {
            get {
                return ResourceManager.GetString("Second", resourceCulture);
            }
        }
        
        /// <summary>
        ///   選択 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Select {
            get {
                return ResourceManager.GetString("Select", resourceCulture);
            }
        }
        
        /// <summary>
        ///   関数詳細設定画面から ... の関数を選んで下さい。そして、結んでください。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string SelectAndDeleteMessage {
            get {
                return ResourceManager.GetString("SelectAndDeleteMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   データ選択 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string SelectData {
            get {
                return ResourceManager.GetString("SelectData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   データ種別を選択して下さい。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string SelectDataKindMessage {
            get {
                return ResourceManager.GetString("SelectDataKindMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   変数詳細設定 の入力変数の選択値数量はあらかじめファーマットで設定しています。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Selection {
            get {
                return ResourceManager.GetString("Selection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   読出番号 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string SequenceNumber {
            get {
                return ResourceManager.GetString("SequenceNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   シリアル１ に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Serial1 {
            get {
                return ResourceManager.GetString("Serial1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   シリアル２ に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Serial2 {
            get {
                return ResourceManager.GetString("Serial2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   シリアル通信 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string SerialComm {
            get {
                return ResourceManager.GetString("SerialComm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   通　　信 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string SetComm {
            get {
                return ResourceManager.GetString("SetComm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   データ書込設定 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string SetDownload {
            get {
                return ResourceManager.GetString("SetDownload", resourceCulture);
            }
        }
        
        /// <summary>
        ///   グローバル変数 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string SetGlobalVar {
            get {
                return ResourceManager.GetString("SetGlobalVar", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ローカル変数 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string SetLocalVar {
            get {
                return ResourceManager.GetString("SetLocalVar", resourceCulture);
            }
        }
        
        /// <summary>
        ///   パスワード変更 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string SetPassword {
            get {
                return ResourceManager.GetString("SetPassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   設定 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Setting {
            get {
                return ResourceManager.GetString("Setting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   通信設定を適用すると、一部の機能に影響しますが、よろしいですか？ に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string SettingErrorMessage {
            get {
                return ResourceManager.GetString("SettingErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ポート番号 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string SettingPort {
            get {
                return ResourceManager.GetString("SettingPort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   データ読出設定 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string SetUpload {
            get {
                return ResourceManager.GetString("SetUpload", resourceCulture);
            }
        }
        
        /// <summary>
        ///   左シフト に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ShiftLeft {
            get {
                return ResourceManager.GetString("ShiftLeft", resourceCulture);
            }
        }
        
        /// <summary>
        ///   右シフト に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ShiftRight {
            get {
                return ResourceManager.GetString("ShiftRight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   シミュレータ に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Simulator {
            get {
                return ResourceManager.GetString("Simulator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   開始 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Start {
            get {
                return ResourceManager.GetString("Start", resourceCulture);
            }
        }
        
        /// <summary>
        ///   局番 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Station {
            get {
                return ResourceManager.GetString("Station", resourceCulture);
            }
        }
        
        /// <summary>
        ///   停止 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Stop {
            get {
                return ResourceManager.GetString("Stop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ストップビット に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Stopbit {
            get {
                return ResourceManager.GetString("Stopbit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   サブネットマスク に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Subnetmask {
            get {
                return ResourceManager.GetString("Subnetmask", resourceCulture);
            }
        }
        
        /// <summary>
        ///   減算 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Subtract {
            get {
                return ResourceManager.GetString("Subtract", resourceCulture);
            }
        }
        
        /// <summary>
        ///   スワップ に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Swap {
            get {
                return ResourceManager.GetString("Swap", resourceCulture);
            }
        }
        
        /// <summary>
        ///   日 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string SyncDay {
            get {
                return ResourceManager.GetString("SyncDay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   時 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string SyncHour {
            get {
                return ResourceManager.GetString("SyncHour", resourceCulture);
            }
        }
        
        /// <summary>
        ///   分 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string SyncMinute {
            get {
                return ResourceManager.GetString("SyncMinute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   月 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string SyncMonth {
            get {
                return ResourceManager.GetString("SyncMonth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   秒 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string SyncSecond {
            get {
                return ResourceManager.GetString("SyncSecond", resourceCulture);
            }
        }
        
        /// <summary>
        ///   年 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string SyncYear {
            get {
                return ResourceManager.GetString("SyncYear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   システムデータ に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string SystemData {
            get {
                return ResourceManager.GetString("SystemData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   テーブル番号 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string TableNumber {
            get {
                return ResourceManager.GetString("TableNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   TCP通信 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string TcpComm {
            get {
                return ResourceManager.GetString("TcpComm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   TCP接続数 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string TcpConnections {
            get {
                return ResourceManager.GetString("TcpConnections", resourceCulture);
            }
        }
        
        /// <summary>
        ///   タイマ に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Timer {
            get {
                return ResourceManager.GetString("Timer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   時刻同期 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string TimeSync {
            get {
                return ResourceManager.GetString("TimeSync", resourceCulture);
            }
        }
        
        /// <summary>
        ///   時刻同期完了 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string TimeSysnced {
            get {
                return ResourceManager.GetString("TimeSysnced", resourceCulture);
            }
        }
        
        /// <summary>
        ///   単位 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Unit {
            get {
                return ResourceManager.GetString("Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   データ読出 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Upload {
            get {
                return ResourceManager.GetString("Upload", resourceCulture);
            }
        }
        
        /// <summary>
        ///   プログラムデータ読出に失敗しました。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string UploadErrorMessage {
            get {
                return ResourceManager.GetString("UploadErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ファイルの保存に失敗しました。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string UploadFileSaveError {
            get {
                return ResourceManager.GetString("UploadFileSaveError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   プログラムデータを正常に読込みました。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string UploadOkMessage {
            get {
                return ResourceManager.GetString("UploadOkMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   アップ時間 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string UpTime {
            get {
                return ResourceManager.GetString("UpTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   グローバル変数 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string UseArrayInGlobalVariableError {
            get {
                return ResourceManager.GetString("UseArrayInGlobalVariableError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ローカル変数 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string UseArrayInLocalVariableError {
            get {
                return ResourceManager.GetString("UseArrayInLocalVariableError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   暗号化する に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string UseEncryption {
            get {
                return ResourceManager.GetString("UseEncryption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ユーザ関数 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string UserFunction {
            get {
                return ResourceManager.GetString("UserFunction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ユーザ関数の分類 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string UserFunctionClassfy {
            get {
                return ResourceManager.GetString("UserFunctionClassfy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   現在の言語設定では、以下のメソッドは使用できません。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string UserNewVersionFunctionError1 {
            get {
                return ResourceManager.GetString("UserNewVersionFunctionError1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   替代函数 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string UserNewVersionFunctionError2 {
            get {
                return ResourceManager.GetString("UserNewVersionFunctionError2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   現在の言語設定ではユーザ関数は使用できません。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string UseUserFunctionError {
            get {
                return ResourceManager.GetString("UseUserFunctionError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   値 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Value {
            get {
                return ResourceManager.GetString("Value", resourceCulture);
            }
        }
        
        /// <summary>
        ///   リアルタイムデータ表示 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ValueView {
            get {
                return ResourceManager.GetString("ValueView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   変数 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Variable {
            get {
                return ResourceManager.GetString("Variable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   変数名 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string VarName {
            get {
                return ResourceManager.GetString("VarName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   入力された値が異常です。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ViewValueErrorMessage1 {
            get {
                return ResourceManager.GetString("ViewValueErrorMessage1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   入力されたアドレスが、このコントローラの中にありません。 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string ViewValueErrorMessage2 {
            get {
                return ResourceManager.GetString("ViewValueErrorMessage2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   仮想アナログ入力点 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string VirtualAnalogInputPoint {
            get {
                return ResourceManager.GetString("VirtualAnalogInputPoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   仮想アナログ出力点 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string VirtualAnalogOutputPoint {
            get {
                return ResourceManager.GetString("VirtualAnalogOutputPoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   仮想デジタル入力点 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string VirtualDigitalInputPoint {
            get {
                return ResourceManager.GetString("VirtualDigitalInputPoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   仮想デジタル出力点 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string VirtualDigitalOutputPoint {
            get {
                return ResourceManager.GetString("VirtualDigitalOutputPoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   WAIT時間 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string WaitTime {
            get {
                return ResourceManager.GetString("WaitTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wifi暗号モード に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string WifiCryptionMode {
            get {
                return ResourceManager.GetString("WifiCryptionMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wifiネットワーク名(SSID) に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string WifiNetworkName {
            get {
                return ResourceManager.GetString("WifiNetworkName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   の場合ワードのみ に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string WordOnly {
            get {
                return ResourceManager.GetString("WordOnly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ワード⇒2バイト に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string WordToByteTwo {
            get {
                return ResourceManager.GetString("WordToByteTwo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   2ワード ⇒ ダブルワード に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string WordTwoToDword {
            get {
                return ResourceManager.GetString("WordTwoToDword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   通信書込み に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Write {
            get {
                return ResourceManager.GetString("Write", resourceCulture);
            }
        }
        
        /// <summary>
        ///   年 に類似したローカライズされた文字列を検索します。
        /// </summary>
        public static string Year {
            get {
                return ResourceManager.GetString("Year", resourceCulture);
            }
        }
    }
}
