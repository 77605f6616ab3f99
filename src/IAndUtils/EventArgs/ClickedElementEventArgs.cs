using System;
using System.Drawing;
using System.Windows.Forms;

namespace IAndUtils.EventArgs
{
    /// <summary>
    /// Класс для получения инфы об элементе, по которому кликнули
    /// </summary>
    public class ClickedElementEventArgs : System.EventArgs
    {
        /// <summary>
        /// Параметры нажатия мыши
        /// </summary>
        private MouseEventArgs mouseEventArgs;
        
        /// <summary>
        /// Сам элемент
        /// </summary>
        private object element;
        
        /// <summary>
        /// Координаты точки на элементе
        /// </summary>
        private Point elementPoint;

        /// <summary>
        /// Конструктор
        /// </summary>
        public ClickedElementEventArgs()
            : base()
        {
        }

        #region Методы-свойства
        /// <summary>
        /// Null until the raiser assigns it, because the parameterless constructor sets none of the
        /// three values.
        /// </summary>
        public MouseEventArgs MouseEventArgs
        {
            get { return mouseEventArgs; }
            set { mouseEventArgs = value; }
        }

        /// <summary>
        /// Typed as object, so handlers cast it to the element type they expect.
        /// </summary>
        public object Element
        {
            get { return element; }
            set { element = value; }
        }

        /// <summary>
        /// Point is a value type, so an unset point reads as (0, 0) rather than null.
        /// </summary>
        public Point ElementPoint
        {
            get { return elementPoint; }
            set { elementPoint = value; }
        }
        #endregion
    }
}
