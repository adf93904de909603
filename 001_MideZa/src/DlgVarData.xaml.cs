/*
 * Lets the user create or edit a variable: its name, description, kind (table), address, array
 * count, unit, save kind and optional initial value. The constructor fills the combo boxes and
 * loads the fields from the variable's memory string. SetAddress swaps the address input to suit
 * the chosen kind, both at load time and whenever the kind changes. ExecuteOK checks the input,
 * writes it back into varObj and also copies it into a static template, so the next new variable
 * starts with the same settings.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CommonLib;

using MideZa.Logic;

namespace MideZa
{
    /// <summary>
    /// DlgVarData.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class DlgVarData : Window
    {
        /// <summary>
        /// Holds the last accepted variable and is shared by every instance of the dialog; a new
        /// variable starts as a copy of it.
        /// </summary>
        private static VarObj staticVarObj = null;

        /// <summary>
        /// Either the caller's own object, which is edited in place, or a fresh object when the
        /// caller passes null.
        /// </summary>
        public VarObj varObj;
        LocalVarData localVarData;

        public DlgVarData(Window parent, VarObj obj, LocalVarData localVarData)
        {
            InitializeComponent();
            Owner = parent;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;

            if (staticVarObj == null)
                staticVarObj = new VarObj();

            if (obj == null)
            {
                varObj = new VarObj();
                // Kind, unit, save kind, memory and initial value carry over from the last
                // accepted variable, but the name and description start empty.
                varObj.Copy(staticVarObj);
                varObj.strName = "";
                varObj.strDescription = "";
            }
            else
                varObj = obj;
            this.localVarData = localVarData;

            List<string> listArray = new List<string>();
            TagData tagObj;

            // 콤보 박스에 "배열 인덱스" 가 표시되는 것을 방지하기 위해 1부터 시작함
            for (int i = 1; i < ValueInfo.KindForm.Length; i++)
            {
                listArray.Add(ValueInfo.KindForm[i]);
            }
            // The kind list skips index 0, so the table number is SelectedIndex + 1 here and in
            // ExecuteOK.
            comboBoxKind.ItemsSource = listArray;

            listArray = new List<string>();
            // The unit list also starts at index 1, so nUnit is SelectedIndex + 1.
            for (int i = 1; i < ValueInfo.UnitForm.Length; i++)
            {
                listArray.Add(ValueInfo.UnitForm[i]);
            }
            comboBoxUnit.ItemsSource = listArray;

            listArray = new List<string>();
            // Save kinds start at 0, so the enum value and the combo index are the same.
            for (int i = 0; i < ValueInfo.SaveKindForm.Length; i++)
            {
                listArray.Add(ValueInfo.SaveKindForm[i]);
            }
            comboBoxSave.ItemsSource = listArray;

            textBoxName.Text = varObj.strName;
            textBoxDescription.Text = varObj.strDescription;

            // Default unit, used when the memory string does not parse and the method returns
            // early.
            comboBoxUnit.SelectedIndex = (2);

            // The saveKind value must be a valid index into SaveKindForm.
            comboBoxSave.SelectedIndex = (int)varObj.saveKind;

            checkBoxInitValue.IsChecked = false;
            if (!string.IsNullOrEmpty(varObj.strInitValue))
                checkBoxInitValue.IsChecked = true;
            textBoxInitValue.Text = varObj.strInitValue;

            textBoxName.Focus();
            textBoxName.SelectAll();

            PreviewKeyDown +=
            new KeyEventHandler(HandleKeyDown);

            // A null result leaves the kind unselected and the address and array fields empty.
            tagObj = ValueInfo.ParseMemory(0, varObj.strMemory, UnitKind.Auto);
            if (tagObj == null) return;

            SetAddress(tagObj.nTableNo);

            // Selecting the kind fires comboBoxKind_SelectionChanged, which resets the address to
            // 0, so the stored address has to be set after this line.
            comboBoxKind.SelectedIndex = (tagObj.nTableNo - 1);
            // For table M, an address of 7 is shown as "0007".
            if (tagObj.nTableNo == (int)PointKind.M) textBoxAddress.Text = tagObj.nAddress.ToString("0000"); // 정보 입력시 저장할 때 존재하지 않는 긴 숫자가 입력되어있어서 워닝이 뜸.
            else comboBoxAddress.SelectedIndex = (tagObj.nAddress);
            
            // A count of 0 means the variable is not an array.
            checkBoxArray.IsChecked = (tagObj.nCount > 0);
            textBoxCount.Text = tagObj.nCount.ToString();

            // Set last, because SetAddress may force the unit for AI/AO. An AI/AO variable
            // therefore still shows its own stored unit, even though the box is disabled.
            comboBoxUnit.SelectedIndex = (tagObj.nUnit - 1);
        }

        void HandleKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
                this.Close();
        }

        /// <summary>
        /// Switches the address input to match the table: a text box for table 6, a combo list for
        /// every other table. It also re-enables the unit box, except for AI/AO.
        /// </summary>
        void SetAddress(int nTableNo)
        {
            // Re-enabled first, so that leaving AI/AO through a kind change unlocks the unit box
            // again.
            comboBoxUnit.IsEnabled = true;
            if (nTableNo != (int)PointKind.M)
            {
                comboBoxAddress.Visibility = Visibility.Visible;
                textBoxAddress.Visibility = Visibility.Hidden;

                List<string> listArray = new List<string>();

                // 시스테메모리의 문자열 출력을 위해
                if (nTableNo == (int)PointKind.SYSTEM)
                {
                    // System memory entries appear by their info text, but the stored address is
                    // still the list index.
                    int x = SystemMemory.Count;
                    InfoStringItem itemS;
                    
                    for (int y = 0; y < x; y++)
                    {
                        itemS = SystemMemory.Get(y);
                        listArray.Add(itemS.info);
                    }
                }
                else
                {
                    // For example, a count of 3 gives the entries "0000", "0001" and "0002", and
                    // the combo index is the address.
                    int nCount = Config.GetPointCount((PointKind)(nTableNo));
                    for (int i = 0; i < nCount; i++)
                    {
                        listArray.Add(i.ToString("0000"));
                    }
                    // Analog input and output points are fixed to unit index 2 and the user cannot change it.
                    if (nTableNo == (int)PointKind.AI || nTableNo == (int)PointKind.AO)
                    {
                        comboBoxUnit.SelectedIndex = (2);
                        comboBoxUnit.IsEnabled = false;
                    }
                }

                comboBoxAddress.ItemsSource = listArray;
            }
            else
            {
                comboBoxAddress.Visibility = Visibility.Hidden;
                textBoxAddress.Visibility = Visibility.Visible;
            }
        }

        void ExecuteOK()
        {
            // Returns without any change when the model refuses changes.
            if (!App.MainModel.CheckEnableModify(true, ""))
                return;

            if (string.IsNullOrEmpty(textBoxName.Text))
            {
                MessageBox.Show(Resource.InputVariableMessage, "MideZa");
                return;
            }
            // The duplicate check runs only when the name changed, so an edited variable is not
            // reported as a duplicate of itself.
            if (varObj.strName != textBoxName.Text)
            {
                if (App.MainModel.IsVarDuplication(textBoxName.Text, localVarData, true))
                    return;
            }
            TagData tagObj = new TagData(0);
            if (comboBoxKind.SelectedIndex < 0)
            {
                MessageBox.Show(Resource.SelectDataKindMessage, "MideZa");
                return;
            }
            else
                tagObj.nTableNo = (byte)(comboBoxKind.SelectedIndex + 1);

            // Table M takes a typed address; every other table uses the index of the selected list
            // entry.
            if (tagObj.nTableNo == (int)PointKind.M)
                tagObj.nAddress = (short)Number.StringToInt(textBoxAddress.Text);
            else
                tagObj.nAddress = (short)comboBoxAddress.SelectedIndex;


            if (checkBoxArray.IsChecked == true)
            {
                tagObj.nCount = (ushort)Number.StringToInt(textBoxCount.Text);
                // An array needs at least 2 elements, so a count of 0 or 1 is rejected while the
                // box is checked.
                if (tagObj.nCount <= 1)
                {
                    MessageBox.Show(Resource.OutofRangeArrayCount, "MideZa");
                    return;
                }
            }
            else
                tagObj.nCount = 0;
 
            tagObj.nUnit = (byte)(comboBoxUnit.SelectedIndex + 1);

            // varObj is changed in place only once every field has passed.
            varObj.strName = textBoxName.Text;
            varObj.strDescription = textBoxDescription.Text;
            // The table, address, count and unit are packed back into the memory string that the
            // constructor parses.
            varObj.strMemory = ValueInfo.GetAddress(tagObj);

            varObj.saveKind = (SaveKind)comboBoxSave.SelectedIndex;

            if (checkBoxInitValue.IsChecked == true)
                varObj.strInitValue = textBoxInitValue.Text;
            else
                varObj.strInitValue = "";

            // Becomes the template for the next new variable.
            staticVarObj.Copy(varObj);

            // Setting DialogResult closes the modal dialog and reports acceptance to the caller.
            DialogResult = true;
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            ExecuteOK();
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void comboBoxKind_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int nTableNo = comboBoxKind.SelectedIndex + 1;
            SetAddress(nTableNo);

            // Every kind change resets the address to the first entry.
            comboBoxAddress.SelectedIndex = (0);
        }
    }
}
