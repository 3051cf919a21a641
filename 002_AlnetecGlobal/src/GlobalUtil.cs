using System.Collections.Generic;
using System.Windows.Forms;

namespace Alnetec.Global
{
	public static class GlobalUtil
	{
		/// <summary>
		/// 本地化窗体控件，并使之反映当前Culture的语言和区域设置。
		/// 每次改变当前Culture之后都应调用此方法以更新窗体控件显示文本。
		/// </summary>
		/// <param name="control">要本地化的控件</param>
		public static void UpdateText(Control control){
			// A null control is ignored, so callers may pass optional controls without checking.
			if(control==null)return;
			control.Text=StringParser.Parse(control.Text);
			if(control is ComboBox){
				ComboBox comboBox=(ComboBox)control;
				// Translated strings are collected first because changing Items while enumerating
				// it would break the foreach.
				List<string> list=new List<string>();
				foreach(object obj in comboBox.Items){
					if(obj is string){
						string value=StringParser.Parse((string)obj);
						list.Add(value);
					}
				}
				// The items are replaced only when at least one string item was found, so a list
				// with none is left untouched.
				if(list.Count>0){
					comboBox.Items.Clear();
					comboBox.Items.AddRange(list.ToArray());
				}
			}else if(control is ListBox){
				ListBox listBox=(ListBox)control;
				List<string> list=new List<string>();
				foreach(object obj in listBox.Items){
					if(obj is string){
						string value=StringParser.Parse((string)obj);
						list.Add(value);
					}
				}
				if(list.Count>0){
					listBox.Items.Clear();
					listBox.Items.AddRange(list.ToArray());
				}
			}else if(control is ListView){
				ListView view=(ListView)control;
				foreach(ListViewItem item in view.Items){
					item.Text=StringParser.Parse(item.Text);
					foreach(ListViewItem.ListViewSubItem si in item.SubItems){
						si.Text=StringParser.Parse(si.Text);
					}
				}
				foreach(ColumnHeader head in view.Columns){
					head.Text=StringParser.Parse(head.Text);
				}
			}else if(control is MenuStrip){
				MenuStrip strip=(MenuStrip)control;
				// Tool strip items are not child controls, so Controls never reaches them and they
				// are walked here.
				foreach(ToolStripItem item in strip.Items){
					UpdateText(item);
				}
			}else if(control is ContextMenuStrip){
				ContextMenuStrip strip=(ContextMenuStrip)control;
				foreach(ToolStripItem item in strip.Items){
					UpdateText(item);
				}
			}else if(control is ToolStrip){
				ToolStrip strip=(ToolStrip)control;
				foreach(ToolStripItem item in strip.Items){
					UpdateText(item);
				}
			}else if(control is TreeView){
				TreeView treeview=control as TreeView;
				// Tree nodes are reached only through Nodes. Each node is translated depth-first
				// with its tooltip.
				foreach(TreeNode node in treeview.Nodes){
					UpdateText(node);
				}
			}
			// Child controls are handled after this control's own items, recursing through the
			// whole control tree.
			foreach(Control c in control.Controls){
				UpdateText(c);
			}
			// An attached context menu is not in Controls, so it is translated separately.
			if(control.ContextMenuStrip!=null)UpdateText(control.ContextMenuStrip);
		}
		
		static void UpdateText(TreeNode node){
			if(node==null)return;
			node.Text=StringParser.Parse(node.Text);
			node.ToolTipText=StringParser.Parse(node.ToolTipText);
			foreach(TreeNode n in node.Nodes){
				UpdateText(n);
			}
		}
		
		static void UpdateText(ToolStripItem item){
			if(item==null)return;
			item.Text=StringParser.Parse(item.Text);
			item.ToolTipText=StringParser.Parse(item.ToolTipText);
			if(item is ToolStripMenuItem){
				ToolStripMenuItem menu=(ToolStripMenuItem)item;
				// Submenu entries are reachable only through DropDownItems, so each level recurses
				// here.
				foreach(ToolStripItem i in menu.DropDownItems){
					UpdateText(i);
				}
			}
		}
	}
}
