/*
 * A tree view that lists sheet names as children of one root node. setSheetNodes replaces the
 * whole view with a root named by the caller, adds one child per string in the given order, and
 * expands the tree. The BeforeSelect handler cancels selection of top-level nodes, so only sheet
 * children can be chosen.
 */
using System;
using System.Collections.Specialized;
using System.Windows.Forms;

namespace Ayuda.Views
{

    /// <summary>
    /// シート情報のビューの参照処理
    /// </summary>
    public class SheetView :TreeView
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SheetView()
        {

            AllowDrop = true;
            HideSelection = false;
            HotTracking = true;
            FullRowSelect = true;
            // The handler is attached here, so every instance blocks selection of its root node.
            BeforeSelect += new TreeViewCancelEventHandler(SheetView_BeforeSelect);
        }   //  SheetView

        /// <summary>
        /// シートの一覧を登録する。
        /// </summary>
        /// <param name="nodeName">キー値</param>
        /// <param name="col">セットするリスト</param>
        public void setSheetNodes(String nodeName, StringCollection col)
        {
            TreeNode rootNode = new TreeNode(nodeName);
            // The view is cleared before adding, so a repeat call replaces the previous list
            // instead of appending a second root.
            clearView();
            Nodes.Add(rootNode);
            foreach(String key in col){
                rootNode.Nodes.Add(key);
            }
           rootNode.ExpandAll();
        }      // setSheetNodes

        /// <summary>
        /// ビューをクリアする
        /// </summary>
        public void clearView()
        {
            Nodes.Clear();
        }

        /// <summary>
        /// ノードの選択を不能にする
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SheetView_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            // A node with no parent is top-level, which here is the root added in setSheetNodes.
            if (e.Node.Parent == null)
            {
                e.Cancel = true;     // 選択不能。
            }
        }
    }
}
