using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;

namespace SimWebLink.Tests
{
    // A browser session on the site started by ./run.sh (http://127.0.0.1:8080/): cookies, and
    // Web Forms postbacks that send a page's form back as a click on one of its buttons.
    public class WebSession
    {
        public const string Url = "http://127.0.0.1:8080/";
        private HttpClient http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false, CookieContainer = new CookieContainer() });
        public HttpResponseMessage Response;

        public string Get(string page)
        {
            Response = http.GetAsync(Url + page).Result;
            return Response.Content.ReadAsStringAsync().Result;
        }

        // values: pairs of a field's name (its form name or the end of it) and its new value
        public string Post(string page, string html, string button, params string[] values)
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            List<string> names = new List<string>();
            foreach (Match m in Regex.Matches(html, "<input [^>]*>"))
            {
                string name = Attribute(m.Value, "name"), type = Attribute(m.Value, "type");
                names.Add(name);
                if (type == "hidden" || type == "text" || (type == "submit" && name.EndsWith("$" + button)))
                    form[name] = WebUtility.HtmlDecode(Attribute(m.Value, "value"));
            }
            for (int i = 0; i < values.Length; i += 2)
                form[names.First(n => n == values[i] || n.EndsWith("$" + values[i]))] = values[i + 1];
            Response = http.PostAsync(Url + page, new FormUrlEncodedContent(form)).Result;
            return Response.Content.ReadAsStringAsync().Result;
        }

        public string Location
        {
            get { return Response.StatusCode == HttpStatusCode.Found ? WebUtility.UrlDecode(Response.Headers.Location.ToString()) : null; }
        }

        private static string Attribute(string tag, string name)
        {
            return Regex.Match(tag, " " + name + "=\"([^\"]*)\"").Groups[1].Value;
        }
    }
}
