/*
 * Carries an error code and description read from JSON under the errorCode and errorDesc keys. It
 * only stores the two values.
 */
using Newtonsoft.Json;

namespace Galvonix.DesktopTodo.Model
{
    public class Error
    {
        private int _code;
        [JsonProperty("errorCode")]
        public int Code
        {
            get
            {
                return _code;
            }
            set
            {
                _code = value;
            }
        }

        private string _desc;
        [JsonProperty("errorDesc")]
        public string Description
        {
            get
            {
                return _desc;
            }
            set
            {
                _desc = value;
            }
        }
    }
}
