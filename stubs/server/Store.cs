// Stand-in for the shop's servers and the help desk API: what those servers keep (products, users,
// saved designs, orders, backer pledges, videos, help desk content), as JSON files in the data folder.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace ShopServer
{
	public class Store
	{
		static readonly string[] Files = { "products", "users", "configs", "backers", "orders", "videos", "helpdesk" };
		static readonly JsonSerializerOptions Indented = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping, WriteIndented = true };
		public static readonly JsonSerializerOptions Compact = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		readonly Dictionary<string, JsonNode> data = new Dictionary<string, JsonNode>();
		public readonly string Dir;
		public readonly object Gate = new object();

		public Store(string dir, string seedDir) {
			Dir = Path.GetFullPath(dir);
			if (!Directory.Exists(Dir) || !Directory.EnumerateFileSystemEntries(Dir).Any()) {
				Seed(seedDir);
			}
			foreach (string f in Files) {
				data[f] = JsonNode.Parse(File.ReadAllText(Path.Combine(Dir, f + ".json")));
			}
			Directory.CreateDirectory(Path.Combine(Dir, "videos"));
		}

		public JsonArray this[string name] => data[name].AsArray();
		public JsonNode HelpDesk => data["helpdesk"];

		public void Save(string name) => File.WriteAllText(Path.Combine(Dir, name + ".json"), data[name].ToJsonString(Indented));
		public IEnumerable<JsonNode> Of(string name, string userId) => this[name].Where(x => (string)x["user_id"] == userId);
		public JsonNode User(string id) => this["users"].FirstOrDefault(u => (string)u["id"] == id);
		// The user whose id and access token (given at login) the request carries.
		public JsonNode Session(string id, string token) {
			JsonNode u = User(id);
			return u != null && !string.IsNullOrEmpty(token) && (string)u["access_token"] == token ? u : null;
		}
		public JsonNode UserByEmail(string email) => this["users"].FirstOrDefault(u => string.Equals((string)u["mail"], email?.Trim(), StringComparison.OrdinalIgnoreCase));
		// Backer pledges are taken by email, so they belong to whoever registers with that address.
		public JsonNode Backer(JsonNode user) => user == null ? null : this["backers"].FirstOrDefault(b => string.Equals((string)b["email"], (string)user["mail"], StringComparison.OrdinalIgnoreCase));
		public JsonNode Product(int id) => this["products"].FirstOrDefault(p => (int)p["id"] == id);

		// Saved designs and the models of orders share one id space.
		public int NextConfigId() {
			IEnumerable<JsonNode> models = this["backers"].Concat(this["orders"]).SelectMany(o => o["models"].AsArray());
			return this["configs"].Concat(models).Select(c => (int)c["config_id"]).DefaultIfEmpty(0).Max() + 1;
		}

		public int NextOrderNumber() => this["orders"].Select(o => (int)o["order_number"]).DefaultIfEmpty(3000).Max() + 1;
		public static string Hash(string salt, string password) => Convert.ToHexStringLower(SHA256.HashData(Encoding.UTF8.GetBytes(salt + password)));
		public static string NewSalt() => Convert.ToHexStringLower(RandomNumberGenerator.GetBytes(8));
		public static string NewToken() => Convert.ToHexStringLower(RandomNumberGenerator.GetBytes(16));

		// Copies the seed and writes a blank picture under every image name the seed lists.
		void Seed(string seedDir) {
			Directory.CreateDirectory(Dir);
			foreach (string f in Files) {
				File.Copy(Path.Combine(seedDir, f + ".json"), Path.Combine(Dir, f + ".json"));
			}
			JsonNode images = JsonNode.Parse(File.ReadAllText(Path.Combine(seedDir, "images.json")));
			byte[] png = BlankPng(8, 8);
			foreach (string folder in new[] { "uploads", "config_images" }) {
				Directory.CreateDirectory(Path.Combine(Dir, folder));
				foreach (JsonNode name in images[folder].AsArray()) {
					File.WriteAllBytes(Path.Combine(Dir, folder, Path.GetFileName((string)name)), png);
				}
			}
		}

		// A white RGB picture: signature, IHDR, one zlib IDAT (filter byte 0 per row), IEND.
		static byte[] BlankPng(int w, int h) {
			int row = w * 3 + 1;
			byte[] raw = new byte[row * h];
			for (int i = 0; i < raw.Length; i++) {
				raw[i] = (byte)(i % row == 0 ? 0 : 255);
			}
			MemoryStream z = new MemoryStream();
			using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Optimal, true)) {
				zs.Write(raw);
			}
			byte[] ihdr = new byte[13];
			BinaryPrimitives.WriteInt32BigEndian(ihdr.AsSpan(0), w);
			BinaryPrimitives.WriteInt32BigEndian(ihdr.AsSpan(4), h);
			ihdr[8] = 8;
			ihdr[9] = 2;
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			Chunk(png, "IHDR", ihdr);
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", Array.Empty<byte>());
			return png.ToArray();
		}

		static void Chunk(Stream s, string type, byte[] body) {
			byte[] b = new byte[body.Length + 12];
			BinaryPrimitives.WriteInt32BigEndian(b.AsSpan(0), body.Length);
			Encoding.ASCII.GetBytes(type, 0, 4, b, 4);
			body.CopyTo(b, 8);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < b.Length - 4; i++) {
				crc ^= b[i];
				for (int k = 0; k < 8; k++) {
					crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
				}
			}
			BinaryPrimitives.WriteUInt32BigEndian(b.AsSpan(b.Length - 4), ~crc);
			s.Write(b);
		}
	}
}
