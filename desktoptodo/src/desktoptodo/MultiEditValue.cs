/*
 * Pairs a value of any type with a flag saying whether it was edited; neither property checks
 * anything.
 */
namespace desktoptodo
{
    public class MultiEditValue
    {
        private bool edited;
        public bool Edited
        {
            get => edited;
            set => edited = value;
        }

        private object value;
        public object Value
        {
            get => this.value;
            set => this.value = value;
        }
    }
}
