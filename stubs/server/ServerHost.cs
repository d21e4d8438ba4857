// Stand-in for the shop's servers and the help desk API: the requests the app makes, answered on
// 127.0.0.1 from what the Store keeps (routes on the path only; the host name is not looked at).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace ShopServer
{
	public sealed class ServerHandle : IDisposable
	{
		readonly WebApplication app;
		bool stopped;

		internal ServerHandle(WebApplication app, string dataDir) {
			this.app = app;
			DataDir = dataDir;
			BaseUrl = app.Urls.First().TrimEnd('/');
			Port = new Uri(BaseUrl).Port;
		}

		public string BaseUrl { get; }
		public int Port { get; }
		public string DataDir { get; }

		public void WaitForShutdown() => app.WaitForShutdown();

		public void Stop() {
			if (stopped) {
				return;
			}
			stopped = true;
			app.StopAsync().GetAwaiter().GetResult();
			app.DisposeAsync().AsTask().GetAwaiter().GetResult();
		}

		public void Dispose() => Stop();
	}

	public static class ServerHost
	{
		// port 0 picks a free port; the seed beside the program fills an empty data folder.
		public static ServerHandle Start(int port, string dataDir) {
			Store store = new Store(dataDir, Path.Combine(AppContext.BaseDirectory, "seed"));
			WebApplicationBuilder b = WebApplication.CreateSlimBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
			b.Logging.SetMinimumLevel(LogLevel.Warning);
			b.WebHost.ConfigureKestrel(k => k.Listen(IPAddress.Loopback, port));
			WebApplication app = b.Build();
			MapShop(app, store);
			MapHelpDesk(app, store);
			app.StartAsync().GetAwaiter().GetResult();
			return new ServerHandle(app, store.Dir);
		}

		static IResult Reply(JsonNode n, int status = 200) => Results.Text(n.ToJsonString(Store.Compact), "application/json", Encoding.UTF8, status);
		static JsonObject Ok() => new JsonObject { ["status"] = "ok" };
		static JsonObject Err(string message) => new JsonObject { ["status"] = "error", ["message"] = message };
		static JsonObject Pick(JsonNode n, params string[] keys) => new JsonObject(keys.Select(k => KeyValuePair.Create(k, n[k]?.DeepClone())));
		static int Int(string s) => int.TryParse(s, out int v) ? v : 0;
		// The saved look is kept as the app sends it; an empty one is no look at all.
		static string Look(IFormCollection f) => string.IsNullOrEmpty(f["config_json"]) ? null : (string)f["config_json"];

		static IResult FileOr404(Store s, string folder, string name, string type) {
			string path = Path.Combine(s.Dir, folder, Path.GetFileName(name ?? ""));
			return File.Exists(path) ? Results.Bytes(File.ReadAllBytes(path), type) : Results.NotFound();
		}

		static JsonObject UserReply(JsonNode u) => new JsonObject { ["status"] = "ok", ["user"] = Pick(u, "id", "first_name", "last_name", "mail", "access_token") };
		// A request about a user's data holds their id and the access token of their login.
		static JsonNode Session(Store s, IFormCollection f, string idKey = "user_id") => s.Session(f[idKey], f["access_token"]);

		static void MapShop(WebApplication app, Store s) {
			// Every shop request is a form post; each one runs alone under the store's lock.
			void Post(string path, Func<IFormCollection, object> handle) {
				app.MapPost(path, async (HttpRequest req) => {
					IFormCollection f = req.HasFormContentType ? await req.ReadFormAsync() : FormCollection.Empty;
					object r;
					lock (s.Gate) {
						r = handle(f);
					}
					return r as IResult ?? Reply((JsonNode)r);
				});
			}
			HashSet<string> openVideos = new HashSet<string>();

			Post("/applink/products.php", f => new JsonObject { ["status"] = "ok", ["products"] = s["products"].DeepClone() });

			Post("/applink/login.php", f => {
				JsonNode u = s.UserByEmail(f["email"]);
				if (u == null || Store.Hash((string)u["salt"], f["password"]) != (string)u["password_sha256"]) {
					return Err("wrong email or password");
				}
				if (u["access_token"] == null) {
					u["access_token"] = Store.NewToken();
					s.Save("users");
				}
				return UserReply(u);
			});

			Post("/applink/register.php", f => {
				if (new[] { "email", "password", "first_name", "last_name" }.Any(k => string.IsNullOrWhiteSpace(f[k]))) {
					return Err("please fill in every field");
				}
				if (s.UserByEmail(f["email"]) != null) {
					return Err("this email is already registered");
				}
				string salt = Store.NewSalt();
				JsonObject u = new JsonObject {
					["id"] = (s["users"].Select(x => Int((string)x["id"])).DefaultIfEmpty(0).Max() + 1).ToString(),
					["mail"] = f["email"].ToString().Trim(), ["salt"] = salt, ["password_sha256"] = Store.Hash(salt, f["password"]),
					["first_name"] = (string)f["first_name"], ["last_name"] = (string)f["last_name"], ["subscribe"] = f["subscribe"] == "1",
					["access_token"] = Store.NewToken()
				};
				s["users"].Add(u);
				s.Save("users");
				return UserReply(u);
			});

			Post("/applink/configs.php", f => {
				string uid = f["user_id"];
				if (Session(s, f) == null) {
					return Err("unknown user");
				}
				JsonArray configs = new JsonArray();
				foreach (JsonNode c in s.Of("configs", uid)) {
					JsonObject o = Pick(c, "config_id", "product_id", "name", "config_json", "config_image_guid", "purchased");
					string img = Path.Combine(s.Dir, "config_images", (string)c["config_image_guid"] + ".png");
					o["config_image_sha1"] = c["config_image_guid"] != null && File.Exists(img) ? Convert.ToHexStringLower(SHA1.HashData(File.ReadAllBytes(img))) : null;
					configs.Add(o);
				}
				JsonObject r = Ok();
				r["configs"] = configs;
				r["videos"] = new JsonArray(s.Of("videos", uid).Select(v => (JsonNode)Pick(v, "id", "path", "date")).ToArray());
				return r;
			});

			Post("/applink/saveconfig.php", f => {
				string uid = f["user_id"];
				int pid = Int(f["product_id"]), cid = Int(f["config_id"]);
				if (Session(s, f) == null || s.Product(pid) == null) {
					return Err("unknown user or product");
				}
				JsonNode c = s.Of("configs", uid).FirstOrDefault(x => (int)x["config_id"] == cid);
				if (cid == 0) {
					c = new JsonObject { ["config_id"] = s.NextConfigId(), ["user_id"] = uid, ["config_image_guid"] = null };
					s["configs"].Add(c);
				} else if (c == null) {
					return Err("unknown design");
				}
				c["product_id"] = pid;
				c["name"] = (string)f["name"];
				c["config_json"] = Look(f);
				c["purchased"] = f["purchased"] == "1";
				s.Save("configs");
				return new JsonObject { ["status"] = "ok", ["config_id"] = (int)c["config_id"] };
			});

			Post("/applink/deleteconfig.php", f => {
				JsonNode c = s.Of("configs", f["user_id"]).FirstOrDefault(x => (int)x["config_id"] == Int(f["config_id"]));
				if (c == null || Session(s, f) == null) {
					return Err("unknown design");
				}
				s["configs"].Remove(c);
				s.Save("configs");
				return Ok();
			});

			// Buying bills the user: the order waits for payment and no payment ever comes here.
			Post("/applink/buy.php", f => {
				string uid = f["user_id"];
				JsonNode p = s.Product(Int(f["product_id"]));
				if (Session(s, f) == null || p == null) {
					return Err("unknown user or product");
				}
				int number = s.NextOrderNumber();
				JsonObject model = new JsonObject {
					["category"] = (string)p["collection"], ["shipping_address"] = "", ["config_id"] = s.NextConfigId(),
					["product_id"] = (int)p["id"], ["config_json"] = Look(f), ["config_image_guid"] = null
				};
				s["orders"].Add(new JsonObject {
					["kind"] = "online", ["user_id"] = uid, ["order_number"] = number, ["status"] = "pending",
					["shipping_description"] = "Awaiting payment", ["shipping_address"] = "", ["models"] = new JsonArray(model)
				});
				s.Save("orders");
				return new JsonObject { ["status"] = "ok", ["order_number"] = number, ["order_status"] = "pending" };
			});

			Post("/applink/updateorderconfig.php", f => {
				string uid = f["user_id"], type = f["config_type"];
				int number = Int(f["order_number"]), cid = Int(f["config_id"]), pid = Int(f["product_id"]);
				JsonNode order = Session(s, f) == null ? null : type == "backer"
					? s.Backer(s.User(uid))
					: s.Of("orders", uid).FirstOrDefault(o => (string)o["kind"] == type && (int)o["order_number"] == number);
				if (order != null && type == "backer" && (int)order["backer_number"] != number) {
					order = null;
				}
				JsonNode m = order?["models"].AsArray().FirstOrDefault(x => (int)x["config_id"] == cid && (int)x["product_id"] == pid);
				if (m == null) {
					return Err("unknown order");
				}
				if (cid == 0) {
					m["config_id"] = s.NextConfigId();
				}
				m["config_json"] = Look(f);
				s.Save(type == "backer" ? "backers" : "orders");
				return new JsonObject { ["status"] = "ok", ["config_id"] = (int)m["config_id"] };
			});

			// A part the user does not have is left out of the reply.
			Post("/OrderStatus/order_status_ex.php", f => {
				string uid = f["user_id"];
				if (Session(s, f) == null) {
					return Results.Unauthorized();
				}
				JsonObject r = new JsonObject();
				JsonNode backer = s.Backer(s.User(uid));
				if (backer != null) {
					r["backer"] = Pick(backer, "message", "backer_number", "shipping_country", "shipping_amount", "models");
				}
				JsonNode celery = s.Of("orders", uid).FirstOrDefault(o => (string)o["kind"] == "celery");
				if (celery != null) {
					r["celery"] = Pick(celery, "order_number", "shipping_amount", "models");
					r["celery"]["shipping_country0"] = (string)celery["shipping_country"];
				}
				JsonNode[] online = s.Of("orders", uid).Where(o => (string)o["kind"] == "online")
					.Select(o => (JsonNode)Pick(o, "order_number", "status", "shipping_description", "shipping_address", "models")).ToArray();
				if (online.Length > 0) {
					r["online"] = new JsonObject { ["warning"] = null, ["message"] = null, ["orders"] = new JsonArray(online) };
				}
				return r;
			});

			Post("/unity/updateorder.php", f => {
				JsonNode b = s.Backer(Session(s, f, "entity_id"));
				return Results.Text(b == null ? "0|0" : "ok|" + (int)b["backer_number"] + "|" + (string)b["pledge"] + "|" + (string)b["name"], "text/plain");
			});

			// Parts come in order; the first part of a name starts the file, "last" closes it and lists it.
			Post("/applink/savevideo.php", f => {
				IFormFile part = f.Files["shotFile"];
				if (Session(s, f, "userid") == null) {
					return Err("unknown user");
				}
				if (string.IsNullOrEmpty(f["filename"]) || part == null) {
					return Err("no video part");
				}
				string name = Path.GetFileName(f["filename"] + "." + f["fileext"]);
				string path = Path.Combine(s.Dir, "videos", name);
				using (FileStream fs = new FileStream(path, openVideos.Add(name) ? FileMode.Create : FileMode.Append)) {
					part.CopyTo(fs);
				}
				long size = new FileInfo(path).Length;
				if (f["frame"] == "last") {
					openVideos.Remove(name);
					s["videos"].Add(new JsonObject {
						["id"] = s["videos"].Select(v => (int)v["id"]).DefaultIfEmpty(0).Max() + 1, ["user_id"] = (string)f["userid"],
						["path"] = "https://shop.example/videos/" + Uri.EscapeDataString(name), ["date"] = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture)
					});
					s.Save("videos");
				}
				return new JsonObject { ["status"] = "ok", ["bytes"] = size };
			});

			app.MapGet("/my_account_config_images_in_png_format/{name}", (string name) => FileOr404(s, "config_images", name, "image/png"));
			app.MapGet("/fileuploader/download/download", (HttpRequest req) => FileOr404(s, "uploads", req.Query["file"], "image/png"));
			app.MapGet("/videos/{name}", (string name) => FileOr404(s, "videos", name, "application/octet-stream"));
		}

		// The help desk answers only its agent: Basic "<email>/token:<token>".
		static void MapHelpDesk(WebApplication app, Store s) {
			JsonNode agent = s.HelpDesk["agent"];
			string expected = (string)agent["email"] + "/token:" + (string)agent["token"];
			RouteGroupBuilder api = app.MapGroup("/api/v2");
			api.AddEndpointFilter(async (ctx, next) => {
				string h = ctx.HttpContext.Request.Headers.Authorization;
				byte[] buf = new byte[h?.Length ?? 0];
				bool ok = h != null && h.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase)
					&& Convert.TryFromBase64String(h.Substring(6).Trim(), buf, out int n) && Encoding.UTF8.GetString(buf, 0, n) == expected;
				return ok ? await next(ctx) : Reply(new JsonObject { ["error"] = "Couldn't authenticate you" }, 401);
			});
			JsonArray categories = s.HelpDesk["categories"].AsArray();
			IResult List(string key, IEnumerable<JsonNode> items) {
				JsonNode[] all = items.ToArray();
				return Reply(new JsonObject { [key] = new JsonArray(all), ["count"] = all.Length });
			}
			IResult Missing() {
				return Reply(new JsonObject { ["error"] = "RecordNotFound" }, 404);
			}

			api.MapGet("/help_center/categories.json", () => List("categories", categories.Select(c => Pick(c, "id", "name", "description"))));
			api.MapGet("/help_center/categories/{id:int}/sections.json", (int id) => {
				JsonNode c = categories.FirstOrDefault(x => (int)x["id"] == id);
				return c == null ? Missing() : List("sections", c["sections"].AsArray().Select(x => {
					JsonObject o = Pick(x, "id", "name");
					o["category_id"] = id;
					return o;
				}));
			});
			api.MapGet("/help_center/sections/{id:int}/articles.json", (int id) => {
				JsonNode sec = categories.SelectMany(c => c["sections"].AsArray()).FirstOrDefault(x => (int)x["id"] == id);
				return sec == null ? Missing() : List("articles", sec["articles"].AsArray().Select(x => {
					JsonObject o = Pick(x, "id", "title", "body");
					o["section_id"] = id;
					return o;
				}));
			});
			api.MapGet("/users/search.json", (HttpRequest req) => List("results", s.HelpDesk["users"].AsArray()
				.Where(u => string.Equals((string)u["email"], ((string)req.Query["query"])?.Trim(), StringComparison.OrdinalIgnoreCase))
				.Select(u => u.DeepClone())));
		}
	}
}
