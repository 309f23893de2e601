/*
 * Carries a Model.Context as the payload of an event; the property reads and writes one private
 * field, which is null until set.
 */
namespace Galvonix.DesktopTodo.DataAccess
{
    using System;

    public class ContextEventArgs : EventArgs
    {
        #region Public Properties

        public Model.Context Context
        {
            get
            {
                return this.context;
            }

            set
            {
                this.context = value;
            }
        }

        #endregion

        #region Fields

        private Model.Context context;

        #endregion
    }
}
