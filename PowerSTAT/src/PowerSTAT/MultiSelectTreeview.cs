using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace MultiSelectTreeview
{
	/// <summary>
	/// A TreeView whose selection is a list: a click selects one node, Ctrl+click adds or removes
	/// a node, Shift+click selects the visible nodes between the last selected node and the
	/// clicked one. Selected nodes are painted with the highlight colours. A node whose text is
	/// RestrictedNodeText (the data browser's root) can only be selected alone.
	/// AfterSelect is raised with the node selected last.
	/// </summary>
	public class MultiSelectTreeview : TreeView
	{
		private List<TreeNode> m_SelectedNodes = new List<TreeNode>();
		private TreeNode m_SelectedNode;
		private string m_strRestrictedNodeText = "";

		public MultiSelectTreeview()
		{
		}

		/// <summary>
		/// The selected nodes in the order they were selected; never null. Setting null clears
		/// the selection.
		/// </summary>
		public List<TreeNode> SelectedNodes
		{
			get
			{
				return m_SelectedNodes;
			}
			set
			{
				ClearSelectedNodes();
				if (value != null)
				{
					foreach (TreeNode node in new List<TreeNode>(value))
					{
						ToggleNode(node, true);
					}
				}
			}
		}

		public string RestrictedNodeText
		{
			get { return m_strRestrictedNodeText; }
			set { m_strRestrictedNodeText = value ?? ""; }
		}

		/// <summary>
		/// The node selected last. Setting it makes it the only selected node and raises AfterSelect.
		/// </summary>
		public new TreeNode SelectedNode
		{
			get
			{
				return m_SelectedNode;
			}
			set
			{
				ClearSelectedNodes();
				if (value != null)
				{
					ToggleNode(value, true);
					value.EnsureVisible();
					OnAfterSelect(new TreeViewEventArgs(value, TreeViewAction.Unknown));
				}
			}
		}

		private bool IsRestricted(TreeNode node)
		{
			return m_strRestrictedNodeText != "" && node.Text == m_strRestrictedNodeText;
		}

		/// <summary>
		/// The base selection is never used; this class keeps its own.
		/// </summary>
		protected override void OnBeforeSelect(TreeViewCancelEventArgs e)
		{
			base.OnBeforeSelect(e);
			e.Cancel = true;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (e.Button != MouseButtons.Left && e.Button != MouseButtons.Right)
				return;
			TreeNode node = GetNodeAt(e.X, e.Y);
			if (node == null)
				return;
			// Only a click on the node's row counts, not on its plus/minus sign.
			int iLeft = node.Bounds.Left - ((ImageList != null) ? ImageList.ImageSize.Width + 3 : 0);
			if (!FullRowSelect && (e.X < iLeft || e.X > node.Bounds.Right + 10))
				return;
			if (e.Button == MouseButtons.Right)
			{
				// A right click on a node outside the selection selects it, so the context menu
				// acts on what was clicked.
				if (!m_SelectedNodes.Contains(node))
					SelectNode(node, Keys.None);
				return;
			}
			SelectNode(node, Control.ModifierKeys);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			TreeNode node = null;
			if (m_SelectedNode != null)
			{
				switch (e.KeyCode)
				{
					case Keys.Up:
						node = m_SelectedNode.PrevVisibleNode;
						break;
					case Keys.Down:
						node = m_SelectedNode.NextVisibleNode;
						break;
					case Keys.Left:
						if (m_SelectedNode.IsExpanded)
							m_SelectedNode.Collapse();
						else
							node = m_SelectedNode.Parent;
						break;
					case Keys.Right:
						if (!m_SelectedNode.IsExpanded && m_SelectedNode.Nodes.Count > 0)
							m_SelectedNode.Expand();
						else if (m_SelectedNode.Nodes.Count > 0)
							node = m_SelectedNode.Nodes[0];
						break;
				}
			}
			else if (Nodes.Count > 0 && (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down))
			{
				node = Nodes[0];
			}
			if (node != null)
			{
				SelectNode(node, e.Shift ? Keys.Shift : Keys.None);
				node.EnsureVisible();
				e.Handled = true;
			}
		}

		private void SelectNode(TreeNode node, Keys modifiers)
		{
			BeginUpdate();
			try
			{
				bool bMulti = (modifiers & (Keys.Control | Keys.Shift)) != 0;
				if (bMulti && (IsRestricted(node) || (m_SelectedNode != null && IsRestricted(m_SelectedNode))))
				{
					// The restricted node never joins a multiple selection.
					bMulti = false;
				}

				if (!bMulti || m_SelectedNode == null)
				{
					ClearSelectedNodes();
					ToggleNode(node, true);
				}
				else if ((modifiers & Keys.Control) != 0)
				{
					if (m_SelectedNodes.Contains(node))
					{
						ToggleNode(node, false);
						m_SelectedNode = (m_SelectedNodes.Count > 0) ? m_SelectedNodes[m_SelectedNodes.Count - 1] : null;
					}
					else
					{
						ToggleNode(node, true);
					}
				}
				else
				{
					SelectRange(m_SelectedNode, node);
				}
			}
			finally
			{
				EndUpdate();
			}
			if (m_SelectedNode != null)
			{
				OnAfterSelect(new TreeViewEventArgs(m_SelectedNode, TreeViewAction.ByMouse));
			}
		}

		/// <summary>
		/// Selects the visible nodes from one node to another, in either direction, leaving the
		/// restricted node out; the clicked node ends as the one selected last.
		/// </summary>
		private void SelectRange(TreeNode nodeFrom, TreeNode nodeTo)
		{
			List<TreeNode> range = new List<TreeNode>();
			bool bFound = false;
			for (TreeNode n = nodeFrom; n != null; n = n.NextVisibleNode)
			{
				range.Add(n);
				if (n == nodeTo)
				{
					bFound = true;
					break;
				}
			}
			if (!bFound)
			{
				range.Clear();
				for (TreeNode n = nodeFrom; n != null; n = n.PrevVisibleNode)
				{
					range.Add(n);
					if (n == nodeTo)
					{
						bFound = true;
						break;
					}
				}
			}
			if (!bFound)
			{
				range.Clear();
				range.Add(nodeTo);
			}

			ClearSelectedNodes();
			foreach (TreeNode n in range)
			{
				if (!IsRestricted(n) && n != nodeTo)
					ToggleNode(n, true);
			}
			ToggleNode(nodeTo, true);
		}

		private void ToggleNode(TreeNode node, bool bSelect)
		{
			if (node == null)
				return;
			if (bSelect)
			{
				if (!m_SelectedNodes.Contains(node))
					m_SelectedNodes.Add(node);
				m_SelectedNode = node;
				node.BackColor = SystemColors.Highlight;
				node.ForeColor = SystemColors.HighlightText;
			}
			else
			{
				m_SelectedNodes.Remove(node);
				node.BackColor = Color.Empty;
				node.ForeColor = Color.Empty;
			}
		}

		private void ClearSelectedNodes()
		{
			foreach (TreeNode node in m_SelectedNodes)
			{
				node.BackColor = Color.Empty;
				node.ForeColor = Color.Empty;
			}
			m_SelectedNodes.Clear();
			m_SelectedNode = null;
		}
	}
}
