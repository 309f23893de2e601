/*
 * Base model class: each new instance gets a fresh GUID string as its Id, serialized as "id".
 */
using System;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Galvonix.DesktopTodo.Util;

namespace Galvonix.DesktopTodo.Model
{
    public class DesktopTodoObject {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        public DesktopTodoObject() {
            Id = Guid.NewGuid().ToString();
        }
    }
}
