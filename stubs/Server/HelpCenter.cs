// Stand-in for the help-center server (it can't be had): serves categories, sections and articles per locale
// from helpcenter.json beside the program, in the shape the hub reads, and 404 for an unknown locale or id.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;

namespace Stubs.Server {
    public partial class GameServer {
        JObject _helpCenter;

        /// <summary>Where the hub finds the help center: {0} is the game's id, {1} the locale.</summary>
        public string HelpCenterUrl { get { return BaseUrl + "helpcenter/{0}/{1}/"; } }

        void HelpCenterRoutes() {
            _helpCenter = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "helpcenter.json")));
            AddPage("helpcenter/", ServeHelpCenter);
        }

        /// <summary>GET helpcenter/{game}/{locale}/categories.json, categories/{id}/sections.json, sections/{id}/articles.json, articles/{id}.json.</summary>
        void ServeHelpCenter(HttpListenerContext context) {
            var parts = context.Request.Url.AbsolutePath.Trim('/').Split('/');
            var locale = parts.Length > 2 ? _helpCenter[parts[2]] as JObject : null;
            var path = string.Join("/", parts.Skip(3));
            JToken answer = null;
            if (locale != null) {
                if (path == "categories.json") answer = List(locale, "categories", null, 0);
                else if (parts.Length == 6 && parts[3] == "categories" && parts[5] == "sections.json") answer = Children(locale, "categories", parts[4], "sections", "category_id");
                else if (parts.Length == 6 && parts[3] == "sections" && parts[5] == "articles.json") answer = Children(locale, "sections", parts[4], "articles", "section_id");
                else if (parts.Length == 5 && parts[3] == "articles" && parts[4].EndsWith(".json"))
                    answer = locale["articles"].FirstOrDefault(a => (string)a["id"] == parts[4].Replace(".json", ""));
                if (answer != null && parts[3] == "articles" && parts.Length == 5) answer = new JObject { ["article"] = answer };
            }
            if (answer == null) { context.Response.StatusCode = 404; return; }
            var bytes = Encoding.UTF8.GetBytes(answer.ToString());
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        }

        static JObject List(JObject locale, string kind, string parentKey, long parentId) {
            var items = locale[kind].Where(i => parentKey == null || (long)i[parentKey] == parentId).ToList();
            return new JObject { [kind] = new JArray(items), ["count"] = items.Count };
        }

        /// <summary>The items under a parent, or null when the parent is unknown.</summary>
        static JObject Children(JObject locale, string parents, string id, string kind, string parentKey) {
            long parentId;
            if (!long.TryParse(id, out parentId) || !locale[parents].Any(p => (long)p["id"] == parentId)) return null;
            return List(locale, kind, parentKey, parentId);
        }
    }
}
