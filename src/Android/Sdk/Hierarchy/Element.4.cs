using System;
using NortaRia.Interface;

namespace Android.Sdk.Hierarchy
{
    /// <summary>
    /// Базовый класс для всех типов элементов иерархии.
    /// </summary>
    public abstract class Element : IElement
    {
        /// <summary>
        /// Holds no check or default beyond zero, so a new element reports id 0 until a caller
        /// assigns one; code that rebuilds the tree must set it before linking children.
        /// </summary>
        private Int32 elementId;

        /// <summary>
        /// Stores the parent's id rather than a reference, so rebuilding the tree depends on ids
        /// being unique and assigned consistently.
        /// </summary>
        private Int32 parentId;

        #region Свойство: ElementId

        /// <summary>
        /// Возвращает идентификатор элемента.
        /// </summary>
        public Int32 ElementId
        {
            get
            {
                return this.elementId;
            }
            set
            {
                this.elementId = value;
            }
        }

        #endregion

        #region Свойство: ParentId

        /// <summary>
        /// Возвращает идентификатор родительского элемента.
        /// </summary>
        public Int32 ParentId
        {
            get
            {
                return this.parentId;
            }
            set
            {
                this.parentId = value;
            }
        }

        #endregion

        #region Конструктор: Element()

        /// <summary>
        /// Создает новый элемент иерархии.
        /// </summary>
        protected Element()
        {
        }

        #endregion
    }
}
