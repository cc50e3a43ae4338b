// Stand-in for Nancy's Nancy.Json.JavaScriptSerializer (the Nancy package is not served here):
// only the member the program calls, handing the work on to System.Text.Json.
using System.Text.Json;

namespace Nancy.Json
{
    public class JavaScriptSerializer
    {
        public T Deserialize<T>(string input)
        {
            return JsonSerializer.Deserialize<T>(input);
        }
    }
}
