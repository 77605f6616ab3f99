/*
 * Abstract base for install requirements. Each subclass implements Define, which inspects the
 * machine and records the outcome in isAvailable, isWarning and the protected setters. The public
 * getters only report what the last Define call left behind. Requirements compare equal by Name
 * alone.
 */
using System;

namespace InstInterface.Requirements
{
    public abstract class ProductRequirement : IEquatable<ProductRequirement>
    {
        #region Protected and private fields

        /// <summary>
        /// Both flags start false, so a requirement reads as unavailable and without a warning
        /// until Define sets them.
        /// </summary>
        protected bool isAvailable = false;
        protected bool isWarning = false;

        private string warningText;
        private string link;
        private bool needReboot;
        private bool breakProccess;
        private bool noAddSoftware;

        #endregion

        public abstract string Name { get; }

        public abstract void Define();

        protected ProductRequirement() { }

        public bool IsAvailable
        {
            get { return isAvailable; }
        }

        public bool IsWarning
        {
            get { return isWarning; }
        }

        public string WarningText
        {
            get { return warningText; }
            protected set { warningText = value; }
        }

        public string ExternalLink
        {
            get { return link; }
            protected set { link = value; }
        }

        public bool NeedReboot
        {
            get { return needReboot; }
            protected set { needReboot = value; }
        }

        public bool BreakProccess
        {
            get { return breakProccess; }
            protected set { breakProccess = value; }
        }

        public bool NoAddSoftware
        {
            get { return noAddSoftware; }
            set { noAddSoftware = value; }
        }

        /// <summary>
        /// Two requirements are equal when their Name strings match, whatever their concrete types
        /// are.
        /// </summary>
        public bool Equals(ProductRequirement other)
        {
            return Name == other.Name;
        }
    }
}
