/*
 * Runs test actions that open modal forms. A Windows Forms timer ticks on the UI thread inside
 * each modal loop and hands each new modal form to the next queued answer. It also records
 * message-box text and closes forms nobody answers. Exceptions reaching
 * Application.ThreadException are gathered in shared static state and fail the Run, which is why
 * the assembly disables parallel tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using ZENLEREX.Win.Common;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZENLEREX.Client.Cwzz.Tests
{
	//像用户一样操作窗体：模态窗口由计时器应答，消息框记下内容后关闭
	static class Ui
	{
		static readonly List<Exception> errors = new List<Exception>();

		static Ui()
		{
			Application.ThreadException += (s, e) => errors.Add(e.Exception);
		}

		//执行 act；其间打开的模态窗口依次交给 answers，多出的记为 unexpected 并关闭；返回消息框内容
		public static List<string> Run(Action act, params Action<Form>[] answers)
		{
			List<string> said = new List<string>();
			Queue<Action<Form>> queue = new Queue<Action<Form>>(answers);
			HashSet<Form> done = new HashSet<Form>();
			Timer timer = new Timer { Interval = 50 };
			timer.Tick += (s, e) =>
			{
				// Picks the newest visible modal form not yet handled. The done set keeps a form
				// that stays open after its answer from being handled again.
				Form f = Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Modal && x.Visible && !done.Contains(x));
				if (f == null)
					return;
				done.Add(f);
				// A form with a private msgbox_text field is treated as a message box: its text is
				// recorded and the form is closed.
				FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
				if (text != null)
					said.Add((string)text.GetValue(f));
				else if (queue.Count > 0)
				{
					//无窗口管理器时窗体得不到激活，按窗口管理器那样引发 Activated
					typeof(Form).GetMethod("OnActivated", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, new object[] { EventArgs.Empty });
					queue.Dequeue()(f);
					// The answer is left to close the form itself, for example by pressing OK.
					return;
				}
				else
					said.Add("unexpected " + f.Name);
				f.Close();
			};
			// Cleared here, so only exceptions raised during this Run fail it.
			errors.Clear();
			timer.Start();
			try
			{
				act();
				// Processes messages still queued after act returns. The timer is then disposed so
				// it cannot tick during later code.
				Application.DoEvents();
			}
			finally
			{
				timer.Dispose();
			}
			Assert.Empty(errors);
			return said;
		}

		public static T Find<T>(Control ctrl, string sName) where T : Control => (T)CommonFunction.FindControl(ctrl, sName);

		public static void Ok(Form f) => Find<Button>(f, "OkButton").PerformClick();

		//工具栏按钮按 Tag 点击
		public static List<string> Click(Form f, string sTag, params Action<Form>[] answers)
		{
			ToolBar bar = Find<ToolBar>(f, "toolBarBase");
			ToolBarButton button = bar.Buttons.Cast<ToolBarButton>().First(b => (string)b.Tag == sTag);
			// Raises ButtonClick through the protected handler, as a user's click would.
			MethodInfo click = typeof(ToolBar).GetMethod("OnButtonClick", BindingFlags.NonPublic | BindingFlags.Instance);
			return Run(() => click.Invoke(bar, new object[] { new ToolBarButtonClickEventArgs(button) }), answers);
		}

		//用户在输入框中输入并离开
		public static void Type(Form f, string sName, string sText)
		{
			TextBox box = Find<TextBox>(f, sName);
			f.ActiveControl = box;
			box.Text = sText;
			// Moving focus away from the box runs the handlers that a user leaving it would
			// trigger.
			f.ActiveControl = Find<Control>(f, "CusCode");
		}

		//表格各行指定列，以 | 连接
		public static string Column(Control ctrl, string sColumn) => string.Join("|", ((DataGridView)ctrl).Rows.Cast<DataGridViewRow>().Select(r => r.Cells[sColumn].FormattedValue));
	}
}
