/*
 * A borderless dialog that shows Native.MouseInputStr and waits for the next left or right click
 * or wheel turn anywhere on the system, through a global mouse hook. The constructor enables the
 * hook and subscribes both handlers. Each handler stores its answer in a static Native flag and
 * closes the form. OnFormClosed then disables the hook. The answer leaves the dialog only through
 * these Native fields; no DialogResult is set.
 */
namespace LormeDex
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using MouseKeyboardActivityMonitor.WinApi;
    using MouseKeyboardActivityMonitor;
    public class MouseDialog : Form
    {
        /// <summary>
        /// InitializeComponent never assigns this, so Dispose finds it null and skips it.
        /// </summary>
        private IContainer components = null;
        private Label labTitle;
        /// <summary>
        /// Created once in the constructor and kept for the form's lifetime; it is disabled in
        /// OnFormClosed but not recreated.
        /// </summary>
        private readonly MouseHookListener m_MouseHookManager;

        /// <summary>
        /// 释放所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 代码兼容
        /// <summary>
        /// 初始化窗体
        /// </summary>
        private void InitializeComponent()
        {
            this.labTitle = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // labTitle
            // 
            this.labTitle.AutoSize = true;
            this.labTitle.Location = new System.Drawing.Point(48, 48);
            this.labTitle.Name = "labTitle";
            this.labTitle.Size = new System.Drawing.Size(33, 12);
            this.labTitle.TabIndex = 0;
            this.labTitle.Text = "label1";
            // 
            // MouseDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(302, 116);
            this.Controls.Add(this.labTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "MouseDialog";
            this.Text = "MouseDialog";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
        public MouseDialog()
        {
            //
            // Windows 窗体设计器支持所必需的
            //
            InitializeComponent();
            // Replaces the designer placeholder "label1" before the form can be shown.
            labTitle.Text = Native.MouseInputStr;

            // GlobalHooker makes the listener receive clicks and wheel turns in any window, not
            // just this form.
            m_MouseHookManager = new MouseHookListener(new GlobalHooker());
            m_MouseHookManager.Enabled = true;
            m_MouseHookManager.MouseClick += HookManager_MouseClick;
            m_MouseHookManager.MouseWheel += HookManager_MouseWheel;
        }

        /// <summary>
        /// Places the dialog where the insert dialogs of the Action window appear (see
        /// DlgTime.changePos), from the main window position taken by getMainPosition.
        /// </summary>
        public void InitForm()
        {
            // Without Manual, Windows Forms ignores the Location set here when the form is first
            // shown.
            StartPosition = FormStartPosition.Manual;
            // Native.XPos 100 and YPos 50 give a top-left corner of (585, 290).
            Location = new Point((int)Native.XPos + 485, (int)Native.YPos + 240);
        }

        /// <summary>
        /// The hook is released with the dialog, so later clicks no longer set Native.isMouseLeft
        /// or close a dialog that is gone.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            m_MouseHookManager.Enabled = false;
            base.OnFormClosed(e);
        }

        // MOUSE CLICKED

        /// <summary>
        /// 鼠标监听事件
        /// 用于设置键位
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HookManager_MouseClick(object sender, MouseEventArgs e)
        {
            // Middle and extra buttons match neither branch, so the dialog stays open and
            // isMouseLeft keeps its old value.
            if (e.Button == MouseButtons.Left)
            {
                Native.isMouseLeft = true;
                Close();
                return;
            }

            if (e.Button == MouseButtons.Right)
            {
                Native.isMouseLeft = false;
                Close();
                return;
            }
        }

        private void HookManager_MouseWheel(object sender, MouseEventArgs e)
        {
            // A Delta of zero takes the else branch and is stored as not up.
            if (e.Delta > 0)
            {
                Native.isWheelUp = true;
                Close();
                return;
            }
            else
            {
                Native.isWheelUp = false;
                Close();
                return;
            }
        }

    }
}
