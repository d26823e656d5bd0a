// Stands in for the Konfigurator web service, which cannot be reached here. It serves one project
// from a folder laid out as DataClient's offline data; every answer is computed from that folder.
// A folder or file id is its position among the project's folders or files in ordinal order.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;

namespace KonfiguratorServer
{
    public static class Server
    {
        private const string DOWNLOAD_FOLDER = "downloads";
        private const string CAPABILITIES_FILE_NAME = "capabilities.txt";
        private static readonly string[] IMAGE_EXTENSIONS = { ".png", ".jpg", ".jpeg" };

        /// <summary>
        /// Arguments: port, project id, access token, project folder.
        /// </summary>
        public static void Main(string[] args) => Create(int.Parse(args[0]), args[1], args[2], args[3]).Run();

        /// <summary>
        /// The service on 127.0.0.1 at the port (0 takes a free one), not started yet.
        /// </summary>
        public static WebApplication Create(int port, string projectId, string accessToken, string folder)
        {
            var root = Path.GetFullPath(folder);
            var builder = WebApplication.CreateSlimBuilder();
            builder.WebHost.UseUrls($"http://127.0.0.1:{port}");
            var app = builder.Build();

            app.Use(async (context, next) =>
            {
                if (context.Request.Headers.Authorization != $"Bearer {accessToken}")
                    context.Response.StatusCode = StatusCodes.Status401Unauthorized;
                else
                    await next(context);
            });

            app.MapGet("/api/status", () => Results.Ok());

            var project = app.MapGroup("/api/project/{id}").AddEndpointFilter(async (context, next) =>
                projectId.Equals(context.HttpContext.Request.RouteValues["id"]) ? await next(context) : Results.NotFound());

            project.MapGet("", () =>
            {
                var files = AllFiles();
                return new
                {
                    name = Path.GetFileName(root),
                    is_enabled = true,
                    logo = ImageUrl(root, "logo", files),
                    background = ImageUrl(root, "Background", files),
                    node = Folder(root, AllFolders(), files),
                };
            });

            project.MapGet("/folder/{identifier}", (int identifier) =>
            {
                var folders = AllFolders();
                return identifier >= 0 && identifier < folders.Count ? Results.Ok(Folder(folders[identifier], folders, AllFiles())) : Results.NotFound();
            });

            project.MapGet("/capabilities", () => new
            {
                capabilities = File.ReadLines(Path.Combine(root, CAPABILITIES_FILE_NAME))
                    .Select(line => line.Split(' ', 3))
                    .Where(parts => parts.Length == 3)
                    .Select((parts, index) => new { id = index + 1, identifier = parts[0], description = parts[2], enabled = bool.Parse(parts[1]) }),
            });

            project.MapGet("/files/{fileId}/content", (int fileId) =>
            {
                var files = AllFiles();
                return fileId >= 0 && fileId < files.Count
                    ? Results.File(files[fileId], "application/octet-stream", Path.GetFileName(files[fileId]))
                    : Results.NotFound();
            });

            return app;

            List<string> AllFolders() => Entries(Directory.GetDirectories(root, "*", SearchOption.AllDirectories).Append(root));

            List<string> AllFiles() => Entries(Directory.GetFiles(root, "*", SearchOption.AllDirectories));

            // Leaves out the folder that the client downloads geometry to.
            List<string> Entries(IEnumerable<string> paths) => paths
                .Where(path => !Path.GetRelativePath(root, path).Split(Path.DirectorySeparatorChar).Contains(DOWNLOAD_FOLDER))
                .OrderBy(path => path, StringComparer.Ordinal)
                .ToList();

            string ImageUrl(string dir, string name, List<string> files)
            {
                var image = IMAGE_EXTENSIONS.Select(extension => Path.Combine(dir, name + extension)).FirstOrDefault(File.Exists);
                return image == null ? null : $"/api/project/{projectId}/files/{files.IndexOf(image)}/content";
            }

            object Folder(string dir, List<string> folders, List<string> files) => new
            {
                id = folders.IndexOf(dir),
                header_text = ReadText(Path.Combine(dir, "Header Text.txt")),
                info_text = ReadText(Path.Combine(dir, "Infotext.txt")),
                options = Entries(Directory.GetDirectories(dir))
                    .Select(option => new { display = Path.GetFileName(option), id = folders.IndexOf(option), is_file = false }),
                image_url = ImageUrl(dir, "Bild", files),
                files = Directory.GetFiles(dir, "*.json").Select(file => new { id = files.IndexOf(file), name = Path.GetFileName(file) }),
            };
        }

        private static string ReadText(string path) => File.Exists(path) ? File.ReadAllText(path) : string.Empty;
    }
}
