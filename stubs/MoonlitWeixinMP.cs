// Stand-in for the Moonlit WeChat official-account library. The WeChat API server can't be
// reached from here, so the client keeps each account's menu in weixinmp-menus/<AppId>.json under
// the working directory: that file is the account's menu on the "server".
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using Moonlit.WeixinMP.Menu;

namespace Moonlit.WeixinMP.Menu
{
    /// <summary>
    /// An account's custom menu, serialised as WeChat's menu JSON.
    /// </summary>
    public class WeixinMenu
    {
        [JsonPropertyName("button")]
        public List<WeixinMenuItem> Buttons { get; } = new List<WeixinMenuItem>();

        public static WeixinMenu Create()
        {
            return new WeixinMenu();
        }

        public void AddMenuItem(WeixinMenuItem item)
        {
            Buttons.Add(item);
        }
    }

    public class WeixinMenuItem
    {
        public WeixinMenuItem(string? name)
        {
            Name = name;
        }

        [JsonPropertyName("type")]
        public string? Type { get; set; }
        [JsonPropertyName("name")]
        public string? Name { get; }
        [JsonPropertyName("key")]
        public string? Key { get; set; }
        [JsonPropertyName("url")]
        public string? Url { get; set; }
        [JsonPropertyName("appid")]
        public string? AppId { get; set; }
        [JsonPropertyName("pagepath")]
        public string? PagePath { get; set; }
        [JsonPropertyName("sub_button")]
        public List<WeixinMenuItem>? SubButtons { get; private set; }

        public void AddMenuItem(WeixinMenuItem item)
        {
            (SubButtons ??= new List<WeixinMenuItem>()).Add(item);
        }
    }
}

namespace Moonlit.WeixinMP
{
    public class WeixinMPClient
    {
        private static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions
        {
            DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
            Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
        };

        private readonly string _menuFile;

        public WeixinMPClient(string appId)
        {
            _menuFile = Path.Combine(Directory.GetCurrentDirectory(), "weixinmp-menus", appId + ".json");
        }

        public async Task MenuCreate(WeixinMenu menu)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(_menuFile)!);
            await File.WriteAllTextAsync(_menuFile, JsonSerializer.Serialize(menu, JsonOptions));
        }

        public Task MenuDelete()
        {
            if (File.Exists(_menuFile))
            {
                File.Delete(_menuFile);
            }
            return Task.CompletedTask;
        }
    }
}
