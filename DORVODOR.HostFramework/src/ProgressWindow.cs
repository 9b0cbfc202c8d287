/*
 * Shows a test's progress from events on the event service: a progress bar and remaining-time
 * label while running, then a final state with an OK, failed or inconclusive icon. The constructor
 * subscribes the handlers and keeps their cookies, and Dispose removes them. Once SetDone or
 * TestComplete sets _doneCalled, every handler ignores further events, so the first completion
 * wins. A test_error seen before completion turns a later TestComplete into a failure.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DORVODOR.Remoting;
using DORVODOR.CoreLib;

namespace DORVODOR.HostFramework
{
    public class ProgressWindow : System.Windows.Forms.UserControl
    {
        private ProgressBar ProgressBar;
        private PictureBox imgOk;
        private PictureBox imgFailed;
        private Label lblTestDone;
        private Label lblInProgress;
        private Label lblTimeRemaining;
        /// <summary>
        /// Registration cookies, one per handler, needed to unregister in Dispose.
        /// </summary>
        private List<long> _cookies;
        private IEventService _eventService;
        /// <summary>
        /// Set by the first SetDone or TestComplete; freezes the display afterward.
        /// </summary>
        private bool _doneCalled;
        /// <summary>
        /// Records whether any test_error arrived before completion; read only by TestComplete.
        /// </summary>
        private bool _testError;
        private PictureBox imgInconclusive;
        #region UserControl Members

        /// <summary>
        /// Delegate shapes wrapped by DORVODOREventToDelegateEvent to route event arguments to the
        /// typed handlers below.
        /// </summary>
        delegate void PassAnInt(int something);
        delegate void PassNothing();
        delegate void PassABool(bool something);
        delegate void PassAString(string something);
        delegate void PassAStressControl(StressControl control);

        public ProgressWindow()
        {
            InitializeComponent();
            _doneCalled = false;
            _testError = false;
            IServiceFactory sf = new ServiceFactoryClass();
            _eventService = sf.GetService("event") as IEventService;

            _cookies = new List<long>();
            _cookies.Add(_eventService.RegisterHandler("progress_window_set_percent", new DORVODOREventToDelegateEvent(new PassAnInt(SetPercent))));
            _cookies.Add(_eventService.RegisterHandler("progress_window_set_time_remaining", new DORVODOREventToDelegateEvent(new PassAnInt(SetTimeRemaining))));
            _cookies.Add(_eventService.RegisterHandler("progress_window_set_done", new DORVODOREventToDelegateEvent(new PassABool(SetDone))));
            // Both a pass/fail status and an explicit done event end in SetDone.
            _cookies.Add(_eventService.RegisterHandler("pass_fail_status", new DORVODOREventToDelegateEvent(new PassABool(SetDone))));
            _cookies.Add(_eventService.RegisterHandler("TestComplete", new DORVODOREventToDelegateEvent(new PassAStressControl(TestComplete))));
            _cookies.Add(_eventService.RegisterHandler("test_error", new DORVODOREventToDelegateEvent(new PassAString(TestError))));
        }

        public void SetPercent(int percent)
        {
            if (!_doneCalled)
            {
                ProgressBar.Visible = true;
                // The designer leaves the bar at its default 0 to 100 range, so percent must lie
                // in it or the Value setter throws ArgumentOutOfRangeException.
                ProgressBar.Value = percent;
            }
        }

        public void SetTimeRemaining(int numSeconds)
        {
            if (!_doneCalled)
            {
                // Example: 93722 seconds shows "1 days, 02:02:02", 5722 shows "01:35:22", and 125
                // shows "02:05"; the day count is not padded.
                TimeSpan time = TimeSpan.FromSeconds(numSeconds);
                if (time.Days > 0)
                {
                    lblTimeRemaining.Text = String.Format("Time Remaining: {0} days, {1}:{2}:{3}", time.Days, time.Hours.ToString("00"), time.Minutes.ToString("00"), time.Seconds.ToString("00"));
                }
                else if (time.Hours > 0)
                {
                    lblTimeRemaining.Text = String.Format("Time Remaining: {0}:{1}:{2}", time.Hours.ToString("00"), time.Minutes.ToString("00"), time.Seconds.ToString("00"));
                }
                else
                {
                    lblTimeRemaining.Text = String.Format("Time Remaining: {0}:{1}", time.Minutes.ToString("00"), time.Seconds.ToString("00"));
                }
                lblTimeRemaining.Visible = true;
            }
        }

        public void SetDone(bool successful)
        {
            if (!_doneCalled)
            {
                // Set first so any event arriving later is ignored.
                _doneCalled = true;
                ProgressBar.Visible = false;
                lblTestDone.Visible = true;
                lblTimeRemaining.Visible = false;
                lblInProgress.Visible = false;

                if (successful)
                {
                    imgOk.Visible = true;
                }
                else
                {
                    imgFailed.Visible = true;
                    // On success the label keeps its designer text, "Test Completed".
                    lblTestDone.Text = "Test Failed";
                }
            }
        }

        public void TestError(string testError)
        {
            if (!_doneCalled)
            {
                _testError = true;
            }
        }

        /// <summary>
        /// Without a prior test_error the outcome is shown as inconclusive rather than passed.
        /// </summary>
        public void TestComplete(StressControl control)
        {
            if (!_doneCalled)
            {
                ProgressBar.Visible = false;
                lblTestDone.Visible = true;
                lblTimeRemaining.Visible = false;
                lblInProgress.Visible = false;

                if (_testError)
                {
                    imgFailed.Visible = true;
                    lblTestDone.Text = "Test Failed";
                }
                else
                {
                    imgInconclusive.Visible = true;
                    lblTestDone.Text = "Test Inconclusive";
                }

                _doneCalled = true;
            }
        }
        #endregion

        #region Component Designer generated code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Handlers are removed only on explicit disposal, so the event service stops
                // calling into this control.
                foreach (var cookie in _cookies)
                {
                    _eventService.RemoveHandler(cookie);
                }
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProgressWindow));
            this.ProgressBar = new System.Windows.Forms.ProgressBar();
            this.imgOk = new System.Windows.Forms.PictureBox();
            this.imgFailed = new System.Windows.Forms.PictureBox();
            this.lblTestDone = new System.Windows.Forms.Label();
            this.lblInProgress = new System.Windows.Forms.Label();
            this.lblTimeRemaining = new System.Windows.Forms.Label();
            this.imgInconclusive = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.imgOk)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imgFailed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imgInconclusive)).BeginInit();
            this.SuspendLayout();
            // 
            // ProgressBar
            // 
            this.ProgressBar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.ProgressBar.Location = new System.Drawing.Point(5, 88);
            this.ProgressBar.Name = "ProgressBar";
            this.ProgressBar.Size = new System.Drawing.Size(290, 23);
            this.ProgressBar.TabIndex = 0;
            this.ProgressBar.Visible = false;
            // 
            // imgOk
            // 
            this.imgOk.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.imgOk.Image = ((System.Drawing.Image)(resources.GetObject("imgOk.Image")));
            this.imgOk.Location = new System.Drawing.Point(80, 92);
            this.imgOk.Name = "imgOk";
            this.imgOk.Size = new System.Drawing.Size(16, 16);
            this.imgOk.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.imgOk.TabIndex = 1;
            this.imgOk.TabStop = false;
            this.imgOk.Visible = false;
            // 
            // imgFailed
            // 
            this.imgFailed.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.imgFailed.Image = ((System.Drawing.Image)(resources.GetObject("imgFailed.Image")));
            this.imgFailed.Location = new System.Drawing.Point(80, 92);
            this.imgFailed.Name = "imgFailed";
            this.imgFailed.Size = new System.Drawing.Size(16, 16);
            this.imgFailed.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.imgFailed.TabIndex = 2;
            this.imgFailed.TabStop = false;
            this.imgFailed.Visible = false;
            // 
            // lblTestDone
            // 
            this.lblTestDone.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblTestDone.AutoSize = true;
            this.lblTestDone.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTestDone.Location = new System.Drawing.Point(98, 92);
            this.lblTestDone.Name = "lblTestDone";
            this.lblTestDone.Size = new System.Drawing.Size(122, 16);
            this.lblTestDone.TabIndex = 3;
            this.lblTestDone.Text = "Test Completed";
            this.lblTestDone.Visible = false;
            // 
            // lblInProgress
            // 
            this.lblInProgress.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblInProgress.AutoSize = true;
            this.lblInProgress.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblInProgress.Location = new System.Drawing.Point(79, 59);
            this.lblInProgress.Name = "lblInProgress";
            this.lblInProgress.Size = new System.Drawing.Size(141, 16);
            this.lblInProgress.TabIndex = 4;
            this.lblInProgress.Text = "Test In Progress...";
            // 
            // lblTimeRemaining
            // 
            this.lblTimeRemaining.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTimeRemaining.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTimeRemaining.Location = new System.Drawing.Point(0, 114);
            this.lblTimeRemaining.Name = "lblTimeRemaining";
            this.lblTimeRemaining.Size = new System.Drawing.Size(300, 23);
            this.lblTimeRemaining.TabIndex = 5;
            this.lblTimeRemaining.Text = "Time Remaining: 1:35:22";
            this.lblTimeRemaining.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblTimeRemaining.Visible = false;
            // 
            // imgInconclusive
            // 
            this.imgInconclusive.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.imgInconclusive.Image = ((System.Drawing.Image)(resources.GetObject("imgInconclusive.Image")));
            this.imgInconclusive.Location = new System.Drawing.Point(80, 92);
            this.imgInconclusive.Name = "imgInconclusive";
            this.imgInconclusive.Size = new System.Drawing.Size(16, 16);
            this.imgInconclusive.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.imgInconclusive.TabIndex = 6;
            this.imgInconclusive.TabStop = false;
            this.imgInconclusive.Visible = false;
            // 
            // ProgressWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblTimeRemaining);
            this.Controls.Add(this.lblInProgress);
            this.Controls.Add(this.lblTestDone);
            this.Controls.Add(this.imgFailed);
            this.Controls.Add(this.imgOk);
            this.Controls.Add(this.ProgressBar);
            this.Controls.Add(this.imgInconclusive);
            this.Name = "ProgressWindow";
            this.Size = new System.Drawing.Size(300, 200);
            ((System.ComponentModel.ISupportInitialize)(this.imgOk)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imgFailed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imgInconclusive)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
