/*
 * Exposes the rules wizard to COM callers, either on a record the caller passes or on a rule
 * stored in a file at a given path. The file variant reads the first rule record from an existing
 * file, or builds a new rule record, then runs the wizard and writes the file back only if the
 * wizard returns true.
 */
using System;
using ZaldeRia.RulesWizard;
using wdbnet11;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO;

namespace RulWizCom
{
    [GuidAttribute("33546D52-7A7D-4d9f-99C1-8A2D0D3613FF")]
	public interface IRulWizCom
	{
        bool ShowWizard(IntPtr parentwnd, IWDBRec dbrec, bool bnewrule);
        bool ShowWizardFile(string spath);
    }
    [GuidAttribute("889CA8CA-E54A-40d8-BB99-66205E92AF6A")]
	[ClassInterface(ClassInterfaceType.None)]
	public class RulWizCom : IRulWizCom {
        public RulWizCom() {
        }

        public bool ShowWizard(IntPtr parentwnd, IWDBRec dbrec, bool bnewrule)
        {
            // A zero handle becomes a null owner instead of a wrapper around an invalid window.
            WindowWrapper p = parentwnd == IntPtr.Zero ? null : new WindowWrapper(parentwnd);
            return MainForm.Run(p, dbrec, bnewrule);
        }

        public bool ShowWizardFile(string spath)
        {
            bool bnewrule;
            WDBRec r;
            // A missing file means a new rule, so the record is typed and its class property set
            // before the wizard sees it.
            if (File.Exists(spath))
            {
                WDBFileClass f = new WDBFileClass();
                r = new WDBRec();
                f.Initialize(spath, WDBInitFlags.WDBIO_Read);
                f.ReadFirst(r, WDBID.REK_RulMan_Rule);
                bnewrule = false;
            }
            else
            {
                r = new WDBRec();
                r.SetType(WDBID.REK_RulMan_Rule);
                r.set_PropDat(WDBID.REK_RulMan_Rule_Class, true);
                bnewrule = true;
            }
            // Existing records are deleted before appending, so the file ends up holding just the
            // edited rule.
            if (MainForm.Run(null, r, bnewrule))
            {
                WDBFileClass f = new WDBFileClass();
                f.Initialize(spath, WDBInitFlags.WDBIO_Write);
                f.DeleteAll();
                f.Append(r);
                return true;
            }
            return false;
        }
    }
    [ComVisible(false)]
    public class WindowWrapper : IWin32Window
    {
        /// <summary>
        /// Keeps the caller's native window handle unchanged so WinForms can use it as an owner.
        /// </summary>
        private IntPtr m_hwnd;
        public WindowWrapper(IntPtr handle)
        {
            m_hwnd = handle;
        }
        public IntPtr Handle
        {
            get { return m_hwnd; }
        }
    }
}
