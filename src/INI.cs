/*
 * Localizes Windows Forms text through an INI file chosen by language name. SetLanguage points
 * IniFilePath at Language\<name>.ini under the startup folder, and GetValue reads one key with the
 * Win32 GetPrivateProfileString call. GetText walks a form's controls, using the form name as
 * section and each control name as key, and replaces text only when a non-empty value is found.
 * SaveNames walks the same controls and appends name=text lines to the shared sbC builder.
 * SetLanguage must run before GetText for a new file to be used.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

using System.Windows.Forms;
namespace Tool
{
    /// <summary>
    /// 操作INI文件类
    /// </summary>
    public class INI
    {
        /// <summary>
        /// Every lookup reads this static field, so SetLanguage changes the file for all later
        /// calls.
        /// </summary>
        public static string IniFilePath = System.Windows.Forms.Application.StartupPath + @"\Language\Default.ini";

        /// <summary>
        /// Replaced with a new empty builder by each SaveNames or GetText call, so SaveNames output
        /// must be read before the next such call.
        /// </summary>
        public static StringBuilder sbC;
        /// <summary>
        /// 获取INI文件值
        /// </summary>
        [DllImport("kernel32", EntryPoint = "GetPrivateProfileString")]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retval, int size, string filePath);

        /// <summary>
        /// 设置语言
        /// </summary>
        public static void SetLanguage(string Language)
        {
            IniFilePath = string.Format("{0}\\Language\\{1}.ini", System.Windows.Forms.Application.StartupPath, Language);
        }

        /// <summary>
        ///  获取INI文件对应值
        /// </summary>
        /// <param name="Section">INI节点</param>
        /// <param name="key">INI键</param>
        /// <param name="DefaultValue">默认值</param>
        public static string GetValue(string Section, string key, string DefaultValue)
        {
            StringBuilder temp = new StringBuilder(255);
            // The buffer holds 255 characters, so longer values come back cut off; a missing key
            // or file yields DefaultValue.
            GetPrivateProfileString(Section, key, DefaultValue, temp, 255, IniFilePath);
            return temp.ToString();
        }

        /// <summary>
        /// 保存控件名称
        /// </summary>
        public static void SaveNames(Form form)
        {
            sbC = new StringBuilder();
            Control.ControlCollection ParentCollection = form.Controls;
            // Any exception ends the walk silently, leaving sbC with only the lines written so
            // far.
            try
            {
                sbC.Append(string.Format("{0}={1}\r\n", form.Name, form.Text));
                foreach (Control c in ParentCollection)
                {
                    // Types are compared exactly, so a subclass of Panel counts as a plain
                    // control; containers are recursed into and then also fall through, so the
                    // container itself gets a line too.
                    if (c.GetType() == typeof(TabControl) || c.GetType() == typeof(Panel) || c.GetType() == typeof(GroupBox))
                    {
                        SaveSubControls(c.Controls, form.Name);
                    }
                    else if (c.GetType() == typeof(TextBox) || c.GetType() == typeof(RichTextBox))
                    {
                        continue;
                    }
                    sbC.Append(string.Format("{0}={1}\r\n", c.Name, c.Text));
                }

            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// 保存控件名称赋值子控件列表
        /// </summary>
        private static void SaveSubControls(Control.ControlCollection controls, string FormName)
        {
            foreach (Control c in controls)
            {
                // Unlike the top level, TabPage is recursed into as well, which is how controls on
                // a TabControl's pages are reached.
                if (c.GetType() == typeof(Panel) || c.GetType() == typeof(TabControl) || c.GetType() == typeof(TabPage) || c.GetType() == typeof(GroupBox))
                {
                    SaveSubControls(c.Controls, FormName);
                }
                else if (c.GetType() == typeof(TextBox) || c.GetType() == typeof(RichTextBox))
                {
                    continue;
                }
                sbC.Append(string.Format("{0}={1}\r\n", c.Name, c.Text));

            }
        }

        /// <summary>
        /// 获取控件名称在INI文件对应的值
        /// </summary>
        public static void GetText(Form form)
        {
            sbC = new StringBuilder();
            String value = "";
            Control.ControlCollection ParentCollection = form.Controls;
            try
            {
                // The form name serves as both section and key for the title; an empty result
                // keeps the current text, so a file cannot set a caption to empty.
                value = GetValue(form.Name, form.Name, "");
                if (value.Length > 0)
                    form.Text = value;
                foreach (Control c in ParentCollection)
                {

                    if (c.GetType() == typeof(TabControl) || c.GetType() == typeof(Panel) || c.GetType() == typeof(GroupBox))
                    {
                        GetSubControls(c.Controls, form.Name);
                    }
                    else if (c.GetType() == typeof(TextBox) || c.GetType() == typeof(RichTextBox))
                    {
                        continue;
                    }
                    value = GetValue(form.Name, c.Name, "");
                    if (value.Length > 0)
                        c.Text = value;
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// 获取控件名称在INI文件对应的值 子控件集合赋值
        /// </summary>
        private static void GetSubControls(Control.ControlCollection controls, string FormName)
        {
            String value = "";
            foreach (Control c in controls)
            {

                if (c.GetType() == typeof(Panel) || c.GetType() == typeof(TabControl) || c.GetType() == typeof(TabPage) || c.GetType() == typeof(GroupBox))
                {
                    GetSubControls(c.Controls, FormName);
                }
                else if (c.GetType() == typeof(TextBox) || c.GetType() == typeof(RichTextBox))
                {
                    continue;
                }
                // FormName is the section at every depth, so two nested controls with the same
                // Name read the same value.
                value = GetValue(FormName, c.Name, "");
                if (value.Length > 0)
                    c.Text = value;
            }
        }

    }
}
