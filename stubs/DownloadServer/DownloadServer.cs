// Stand-in for the download server http://download.example/exam/, which cannot be reached here.
// It serves the files below a folder over HTTP as the proxy that http_proxy names (http_proxy=http://127.0.0.1:PORT),
// honours "Range: bytes=N-" (206, or 416 past the end, unless HonoursRange is off) and answers 404 for what it lacks.
// Started alone: DownloadServer.exe PORT VERSION EXAM_FOLDER writes exam/varsion.txt and packs
// exam/FireFightingExam.zip from EXAM_FOLDER (the stand-in exam program) with a Version.txt beside it.
namespace DownloadServer;

using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Threading;

public class FileServer
{
    private readonly HttpListener listener = new HttpListener();
    private readonly string root;

    /// <summary>Each request as "path range", in the order they came.</summary>
    public readonly List<string> Requests = new List<string>();

    /// <summary>False: answers a Range request with the whole file (200), as some servers do.</summary>
    public bool HonoursRange = true;

    public FileServer(int port, string root)
    {
        this.root = root;
        listener.Prefixes.Add($"http://+:{port}/");
        listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    private void Serve()
    {
        while (true)
        {
            HttpListenerContext context;
            try
            {
                context = listener.GetContext();
            }
            catch (Exception)
            {
                return;
            }

            ThreadPool.QueueUserWorkItem(_ => Answer(context));
        }
    }

    private void Answer(HttpListenerContext context)
    {
        string path = context.Request.Url.AbsolutePath;
        string range = context.Request.Headers["Range"];
        lock (Requests) Requests.Add($"{path} {range}");
        Console.WriteLine($"{context.Request.HttpMethod} {path} {range}");

        HttpListenerResponse response = context.Response;
        try
        {
            string file = Path.Combine(root, path.TrimStart('/'));
            if (!File.Exists(file))
            {
                response.StatusCode = 404;
                return;
            }

            byte[] data = File.ReadAllBytes(file);
            long start = 0;
            if (range != null && range.StartsWith("bytes=") && HonoursRange)
            {
                start = long.Parse(range.Substring(6).Split('-')[0]);
                if (start >= data.Length)
                {
                    response.StatusCode = 416;
                    response.AddHeader("Content-Range", $"bytes */{data.Length}");
                    return;
                }

                response.StatusCode = 206;
                response.AddHeader("Content-Range", $"bytes {start}-{data.Length - 1}/{data.Length}");
            }

            response.ContentLength64 = data.Length - start;
            response.OutputStream.Write(data, (int)start, (int)(data.Length - start));
        }
        catch (Exception e)
        {
            Console.WriteLine(e.Message); // the client went away early (GetInfo reads the length only)
        }
        finally
        {
            try
            {
                response.Close();
            }
            catch (Exception)
            {
            }
        }
    }

    public static void Main(string[] args)
    {
        int port = int.Parse(args[0]);
        string root = Path.Combine(Path.GetTempPath(), $"FireExamServer{port}");
        string exam = Path.Combine(root, "exam");
        Directory.CreateDirectory(exam);
        File.WriteAllText(Path.Combine(exam, "varsion.txt"), args[1]);

        string zip = Path.Combine(exam, "FireFightingExam.zip");
        File.Delete(zip);
        using (ZipArchive archive = ZipFile.Open(zip, ZipArchiveMode.Create))
        {
            string folder = Path.GetFullPath(args[2]).TrimEnd('/') + "/";
            foreach (string directory in Directory.GetDirectories(folder, "*", SearchOption.AllDirectories))
            {
                archive.CreateEntry(directory.Substring(folder.Length) + "/"); // the updater makes a folder from its own entry
            }

            foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
            {
                archive.CreateEntryFromFile(file, file.Substring(folder.Length));
            }

            using (StreamWriter writer = new StreamWriter(archive.CreateEntry("Version.txt").Open()))
            {
                writer.Write(args[1]);
            }
        }

        new FileServer(port, root);
        Console.WriteLine($"Serving version {args[1]} on port {port}");
        Thread.Sleep(Timeout.Infinite);
    }
}
