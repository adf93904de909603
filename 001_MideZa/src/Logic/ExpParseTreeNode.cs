/*
 * Defines the linked lists that hold parsed expressions: each ExpParseTreeNode chains to the next
 * one through next and holds, in d, the head of its own NodeData chain of typed values.
 */
namespace MideZa.Logic
{
    public class NodeData
    {
        public int e_type = 0;              /* レコードの型（定数,変数,関数） */
        public object e_val = null;         /* レコードの値 */
        public NodeData next = null;        /* 次へのポインタ */
    }

    public class ExpParseTreeNode
    {
        public int nodetype = 0;                                /* 種類（定数,変数,関数,単一処理式） */
        public int count = 0;                                   /* 式の個数 */
        public int linenumber = 0;                              /* 行番号 */
        public int column;//表示行数番号
        public NodeData d = null;   //!< ノード                                          
        public ExpParseTreeNode next = null; /* 次へのポインタ */
    }
}
