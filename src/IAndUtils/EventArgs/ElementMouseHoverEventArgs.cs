using System;

namespace IAndUtils.EventArgs
{
    /// <summary>
    /// Класс для получения инфы об элементе, на который наведен курсор в данный момент
    /// </summary>
    public class ElementMouseHoverEventArgs : System.EventArgs
    {
        /// <summary>
        /// Сам элемент
        /// </summary>
        private readonly object element;

        public ElementMouseHoverEventArgs(object element)
        {
            this.element = element;
        }

        #region Методы-свойства
        /// <summary>
        /// Read-only for handlers and typed as object, so cast it to the expected element type.
        /// </summary>
        public object Element
        {
            get { return element; }
        }
        #endregion
    }
}
