/*
 * Base class for client callbacks that watches whether the service is still alive. Every
 * SetMessage or IsAlive call restarts a one-shot timer, and CheckAliveExpired is raised only if no
 * further callback arrives before the timer runs out. Subclasses supply the message handling
 * through DoSetMessage.
 */
using System;
using Dorlevel.Framework.Utils.Extensions;

namespace Dorlevel.Framework.NtfService.Contracts.Types
{
    public abstract class NtfCallbackHandlerBase : INNtfServiceCallback
    {
        public delegate void CheckAliveExpiredHandler();
        public event CheckAliveExpiredHandler CheckAliveExpired;
        private System.Timers.Timer timer = new System.Timers.Timer();
        private int fClientValidationTimeoutSecs;
        protected abstract void DoSetMessage(NtfMessage message);

        public int ClientValidationTimeoutSecs { get => fClientValidationTimeoutSecs; set => fClientValidationTimeoutSecs = value; }

        public NtfCallbackHandlerBase()
        {
            ClientValidationTimeoutSecs = 10;
            timer.Elapsed += timer_Elapsed;
            timer.AutoReset = false;
            // The timer stays off after construction, so watching starts only with the first
            // callback or an explicit Enable.
            Disable();
        }

        public void Disable()
        {
            this.timer.Enabled = false;
        }

        public void Enable()
        {
            // The interval is twice the timeout, for example 10 seconds gives 20000 ms. It is read
            // only here, so a changed timeout takes effect at the next Enable.
            this.timer.Interval = TimeSpan.FromSeconds(2 * ClientValidationTimeoutSecs).TotalMilliseconds;
            this.timer.Enabled = true;
        }

        /// <summary>
        /// Stopping the timer around DoSetMessage keeps slow handling from counting as silence, and
        /// Enable then restarts a full interval.
        /// </summary>
        public virtual void SetMessage(NtfMessage message)
        {
            Disable();
            DoSetMessage(message);
            Enable();
        }

        public void IsAlive()
        {
            Disable();
            Enable();
        }

        /// <summary>
        /// With AutoReset false the timer fires once and waits for the next callback to re-arm it.
        /// </summary>
        void timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            timer.Enabled = false;
            if (CheckAliveExpired.Assigned()) CheckAliveExpired();
        }
    }
}
