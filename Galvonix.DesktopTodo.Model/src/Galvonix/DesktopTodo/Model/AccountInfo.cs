/*
 * Maps an account reply onto a typed object with Newtonsoft.Json, binding each property to a fixed
 * JSON key. The six lastedit and lastdelete fields go through UnixDateTimeConverter, so they may
 * arrive as integers or numeric strings and are exposed as DateTime. Session holds the same six
 * time stamps under the same names.
 */
using System;
using Newtonsoft.Json;

namespace Galvonix.DesktopTodo.Model
{
    public class AccountInfo
    {
        [JsonProperty("userid")]
        public string UserId { get; set; }

        [JsonProperty("alias")]
        public string Alias { get; set; }

        [JsonProperty("timezone")]
        public int TimeZone { get; set; }

        [JsonProperty("lastedit_folder")]
        [JsonConverter(typeof(UnixDateTimeConverter))]
        public DateTime LastEditFolder { get; set; }

        [JsonProperty("lastedit_context")]
        [JsonConverter(typeof(UnixDateTimeConverter))]
        public DateTime LastEditContext { get; set; }

        [JsonProperty("lastedit_task")]
        [JsonConverter(typeof(UnixDateTimeConverter))]
        public DateTime LastEditTask { get; set; }

        [JsonProperty("lastdelete_task")]
        [JsonConverter(typeof(UnixDateTimeConverter))]
        public DateTime LastDeleteTask { get; set; }

        /// <summary>
        /// The note properties bind to the notebook keys, so their names differ from their JSON
        /// keys.
        /// </summary>
        [JsonProperty("lastedit_notebook")]
        [JsonConverter(typeof(UnixDateTimeConverter))]
        public DateTime LastEditNote { get; set; }

        [JsonProperty("lastdelete_notebook")]
        [JsonConverter(typeof(UnixDateTimeConverter))]
        public DateTime LastDeleteNote { get; set; }   
    }
}
