/*
 * Re-translates the display texts of a Windows Forms control tree after a culture change.
 * UpdateText(Control) walks a control, its child controls and its context menu strip. It hands
 * tool strip items and tree nodes to the private overloads, and parses list items, list view items
 * and columns in place. Every text goes through Parse, which runs StringParser.Parse on the text
 * it first came from, so repeated calls can replace one translation with another.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Alnetec.Global
{
	public static class GlobalUtil
	{
		// For each control or item, its translated texts mapped back to the tagged texts they came
		// from, so that a later call translates the tags again in the new culture.
		static readonly ConditionalWeakTable<object,Dictionary<string,string>> originals=new ConditionalWeakTable<object,Dictionary<string,string>>();
		
		/// <summary>
		/// Returns null for null text. Each owner gets its own map, created on first use, and the
		/// weak table lets the map go when the owner is collected.
		/// </summary>
		static string Parse(object owner,string text){
			if(text==null)return null;
			Dictionary<string,string> map=originals.GetOrCreateValue(owner);
			string original;
			// A text not found in the map is treated as its own source, which covers the first
			// call and texts set later by other code.
			if(!map.TryGetValue(text,out original))original=text;
			string result=StringParser.Parse(original);
			// Only a changed result is recorded, so text without tags adds no entry. Example: tag
			// T first yields A, so map[A]=T. After a culture switch, the current text A is looked
			// up as T and parsed again to B, adding map[B]=T.
			if(result!=original)map[result]=original;
			return result;
		}
		
		/// <summary>
		/// 本地化窗体控件，并使之反映当前Culture的语言和区域设置。
		/// 每次改变当前Culture之后都应调用此方法以更新窗体控件显示文本。
		/// </summary>
		/// <param name="control">要本地化的控件</param>
		public static void UpdateText(Control control){
			if(control==null)return;
			control.Text=Parse(control,control.Text);
			if(control is ComboBox){
				ComboBox comboBox=(ComboBox)control;
				List<object> list=new List<object>();
				foreach(object obj in comboBox.Items){
					if(obj is string){
						// All items of one box share the box itself as owner, so they share one
						// map.
						string value=Parse(comboBox,(string)obj);
						list.Add(value);
					}else list.Add(obj);
				}
				// The items are replaced in their order, other objects as they are, and the selection
				// is kept; an empty list is left untouched.
				if(list.Count>0){
					int index=comboBox.SelectedIndex;
					// Clearing the items drops the selection, which is why the index is read first
					// and set again afterwards.
					comboBox.Items.Clear();
					comboBox.Items.AddRange(list.ToArray());
					if(index>=0)comboBox.SelectedIndex=index;
				}
			}else if(control is ListBox){
				ListBox listBox=(ListBox)control;
				List<object> list=new List<object>();
				foreach(object obj in listBox.Items){
					if(obj is string){
						string value=Parse(listBox,(string)obj);
						list.Add(value);
					}else list.Add(obj);
				}
				if(list.Count>0){
					int index=listBox.SelectedIndex;
					listBox.Items.Clear();
					listBox.Items.AddRange(list.ToArray());
					if(index>=0)listBox.SelectedIndex=index;
				}
			}else if(control is ListView){
				ListView view=(ListView)control;
				foreach(ListViewItem item in view.Items){
					// The item, each subitem and each column header are separate owners with
					// separate maps.
					item.Text=Parse(item,item.Text);
					foreach(ListViewItem.ListViewSubItem si in item.SubItems){
						si.Text=Parse(si,si.Text);
					}
				}
				foreach(ColumnHeader head in view.Columns){
					head.Text=Parse(head,head.Text);
				}
			}else if(control is MenuStrip){
				MenuStrip strip=(MenuStrip)control;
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
				foreach(TreeNode node in treeview.Nodes){
					UpdateText(node);
				}
			}
			// Recursion reaches nested containers at any depth. The control's own branch above
			// runs first.
			foreach(Control c in control.Controls){
				UpdateText(c);
			}
			// A control's context menu strip is not in its Controls collection, so it is visited
			// here.
			if(control.ContextMenuStrip!=null)UpdateText(control.ContextMenuStrip);
		}
		
		static void UpdateText(TreeNode node){
			if(node==null)return;
			node.Text=Parse(node,node.Text);
			// Text and tooltip share the node's map, so either one can be traced back to its
			// source.
			node.ToolTipText=Parse(node,node.ToolTipText);
			foreach(TreeNode n in node.Nodes){
				UpdateText(n);
			}
		}
		
		static void UpdateText(ToolStripItem item){
			if(item==null)return;
			item.Text=Parse(item,item.Text);
			item.ToolTipText=Parse(item,item.ToolTipText);
			if(item is ToolStripMenuItem){
				ToolStripMenuItem menu=(ToolStripMenuItem)item;
				// Drop-down items are recursed, so submenus at any depth are translated.
				foreach(ToolStripItem i in menu.DropDownItems){
					UpdateText(i);
				}
			}
		}
	}
}
