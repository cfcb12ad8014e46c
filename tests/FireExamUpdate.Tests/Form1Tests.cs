[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace FireExamUpdate.Tests;

using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DownloadServer;
using ICSharpCode.SharpZipLib.Zip;
using Microsoft.Win32;
using Xunit;

// Each test opens Form1 as Program does, against the stand-in download server, and clicks through it.
public sealed class Form1Tests : IDisposable
{
    private const string KeyPath = "SOFTWARE\\WELSAREL\\FireFightingExam";
    private static readonly string ServerRoot = Path.Combine(Path.GetTempPath(), "FireExamTests" + Guid.NewGuid());
    /// <summary>
    /// Static initialisers run in textual order, so ServerRoot is already set when StartServer uses
    /// it; the server starts once and every test shares it.
    /// </summary>
    private static readonly FileServer Server = StartServer();

    /// <summary>
    /// A new parent folder for each test; an entry that escapes the install folder through ../
    /// lands here, and Dispose deletes the whole tree.
    /// </summary>
    private readonly string parent = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
    private readonly string dir;
    private Form1 form;
    private System.Windows.Forms.Timer dismiss;
    /// <summary>
    /// Set by the dismiss timer once it has answered an error box; only the failed-update test
    /// checks it.
    /// </summary>
    private bool errorShown;

    public Form1Tests()
    {
        dir = Path.Combine(parent, "FireFightingExam");
        Directory.CreateDirectory(dir);
        // With false, a key that is already absent throws nothing, so each test starts with no
        // install recorded.
        Registry.CurrentUser.DeleteSubKeyTree(KeyPath, false);
        lock (Server.Requests) Server.Requests.Clear();
        // Reset because the resume theory turns it off on the shared server.
        Server.HonoursRange = true;
        Control.CheckForIllegalCrossThreadCalls = true; // as under a debugger on Windows
    }

    public void Dispose()
    {
        form?.Close(); // stops a download that did not end
        form?.Dispose();
        dismiss?.Dispose();
        Registry.CurrentUser.DeleteSubKeyTree(KeyPath, false);
        Directory.Delete(parent, true);
    }

    private static FileServer StartServer()
    {
        // Binding port 0 lets the system pick a free port, which is released so the server can
        // claim it.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Environment.SetEnvironmentVariable("http_proxy", $"http://127.0.0.1:{port}"); // HttpClient reads it
        WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", port);
        Directory.CreateDirectory(Path.Combine(ServerRoot, "exam"));
        return new FileServer(port, ServerRoot);
    }

    // Serves a version and a package of the given entries (name, text); returns the package's bytes.
    private static byte[] Serve(string version, params string[] entries)
    {
        // Each call overwrites the previous test's version and package, which live at fixed paths.
        File.WriteAllText(Path.Combine(ServerRoot, "exam", "varsion.txt"), version);
        var bytes = new MemoryStream();
        using (var zip = new ZipOutputStream(bytes))
        {
            // Entries come in (name, text) pairs, so an odd count throws on entries[i + 1]; a name
            // ending in / with empty text makes a folder entry.
            for (int i = 0; i < entries.Length; i += 2)
            {
                zip.PutNextEntry(new ZipEntry(entries[i]));
                byte[] text = System.Text.Encoding.UTF8.GetBytes(entries[i + 1]);
                zip.Write(text, 0, text.Length);
            }
        }

        // Read after the using block, whose disposal writes the end of the zip; ToArray still
        // works on the closed MemoryStream.
        byte[] package = bytes.ToArray();
        File.WriteAllBytes(Path.Combine(ServerRoot, "exam", "FireFightingExam.zip"), package);
        return package;
    }

    private static void Register(string runPath, string version)
    {
        using RegistryKey key = Registry.CurrentUser.CreateSubKey(KeyPath);
        key.SetValue("RunPath", runPath);
        key.SetValue("Version", version);
    }

    private void Open()
    {
        // Show raises Form1's Load, so the tests can read its labels as soon as Open returns.
        form = new Form1();
        form.Show();
        // answers OK to the error box, whose modal loop the test's pumping runs inside
        dismiss = new System.Windows.Forms.Timer { Interval = 100, Enabled = true };
        dismiss.Tick += (s, e) =>
        {
            // Error boxes are found by their title; setting DialogResult closes them.
            foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.Text == "错误").ToArray())
            {
                errorShown = true;
                box.DialogResult = DialogResult.OK;
            }
        };
        Application.DoEvents();
    }

    /// <summary>
    /// A misspelt field name makes GetField return null, and the call then throws
    /// NullReferenceException.
    /// </summary>
    private T Get<T>(string name) =>
        (T)typeof(Form1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);

    /// <summary>
    /// Calls the protected OnClick to raise Click as a mouse click would.
    /// </summary>
    private void Click(string control) =>
        typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(Get<Control>(control), new object[] { EventArgs.Empty });

    // Pumps messages (the download thread calls Invoke) until the condition holds.
    private void Until(Func<bool> done, string what)
    {
        DateTime end = DateTime.Now.AddSeconds(60);
        while (!done() && DateTime.Now < end)
        {
            Application.DoEvents();
            Thread.Sleep(20);
        }

        // done is asked once more so the assertion sees the final state; the size label's text
        // helps show where the run stopped.
        Assert.True(done(), form == null ? what : $"{what}; shown: {Get<Label>("DownLoadSizeText").Text}");
    }

    private void ClickDownloadAndWait()
    {
        Click("BtnDownLoad");
        // 开始学习 is the button text the state test expects once the installed version matches the
        // served one.
        Until(() => Get<PictureBox>("BtnDownLoad").Visible && Get<Label>("DownTipsText").Text == "开始学习",
            "install did not finish");
    }

    [Fact]
    public void SelectFileBtnAndArrowUnfoldAndFoldTheWindow()
    {
        Serve("1.0.1", "a.txt", "a");
        Open();
        // 290 is the folded height; 380 is the height with the folder choice unfolded.
        Assert.Equal(290, form.Height);
        Click("SelectFileBtn");
        Assert.Equal(380, form.Height);
        Click("SelectFileArrow");
        Assert.Equal(290, form.Height);
    }

    [Fact]
    public void BtnMinMinimisesAndBtnCloseClosesTheWindow()
    {
        Serve("1.0.1", "a.txt", "a");
        Open();
        Click("BtnMin");
        // The state changes through the message loop, so it is polled.
        Until(() => form.WindowState == FormWindowState.Minimized, "not minimised");
        Click("BtnClose");
        Application.DoEvents();
        Assert.False(form.Visible);
    }

    /// <summary>
    /// Rows: no key, and a key whose folder lacks the program, both count as not installed; the
    /// program at 1.0.0 is offered 1.0.1; at 1.0.1 nothing is needed and TipsText is empty.
    /// </summary>
    [Theory]
    [InlineData(null, false, "未获取到软件信息,是否下载最新版本？", "下载并安装软件")]
    [InlineData("1.0.0", false, "未获取到软件信息,是否下载最新版本？", "下载并安装软件")]
    [InlineData("1.0.0", true, "检测到新版本1.0.1,请点击下方按钮下载最新版本", "立即更新")]
    [InlineData("1.0.1", true, "", "开始学习")]
    public void StartShowsTheStateOfTheInstall(string version, bool exeThere, string tips, string button)
    {
        byte[] package = Serve("1.0.1", "a.txt", new string('a', 5000));
        if (version != null) Register(dir, version);
        if (exeThere) File.WriteAllText(Path.Combine(dir, "FireFightingExam.exe"), "old");
        Open();
        Assert.Equal(tips, Get<Label>("TipsText").Text);
        Assert.Equal(button, Get<Label>("DownTipsText").Text);
        // The folder choice shows only when no installed program is found.
        Assert.Equal(!exeThere, Get<Label>("SelectFileBtn").Visible);
        // The size is the package length in KB with two decimals; a 2048-byte package gives
        // 2.00KB.
        Assert.Equal($"解压所需空间：{package.Length / 1024.0:0.00}KB", Get<Label>("NeedSizeText").Text);
    }

    [Fact]
    public void DownloadInstallsEveryFileAndSkipsEntriesOutsideTheFolder()
    {
        Serve("1.0.1", "FireFightingExam.exe", "exe", "FireFightingExam_Data/", "", "FireFightingExam_Data/level0", "level",
            "Exam/", "", "Exam/q.txt", "q", "../outside.txt", "outside");
        Register(dir, "1.0.0"); // RunPath without the program: not installed, installs there
        Open();
        ClickDownloadAndWait();
        Assert.Equal("exe", File.ReadAllText(Path.Combine(dir, "FireFightingExam.exe")));
        Assert.Equal("level", File.ReadAllText(Path.Combine(dir, "FireFightingExam_Data", "level0")));
        Assert.Equal("q", File.ReadAllText(Path.Combine(dir, "Exam", "q.txt")));
        // ../outside.txt would land in parent, so it must have been skipped.
        Assert.False(File.Exists(Path.Combine(parent, "outside.txt")));
        // The downloaded package is deleted after extraction.
        Assert.Empty(Directory.GetFiles(dir, "*.zip"));
    }

    [Fact]
    public void UpdateRemovesTheOldFilesBeforeExtracting()
    {
        Serve("1.0.1", "FireFightingExam.exe", "new", "Exam/", "", "Exam/new.txt", "n");
        Register(dir, "1.0.0");
        File.WriteAllText(Path.Combine(dir, "FireFightingExam.exe"), "old");
        // Top-level items the new package lacks must still be removed.
        File.WriteAllText(Path.Combine(dir, "UnityPlayer.dll"), "old");
        Directory.CreateDirectory(Path.Combine(dir, "MonoBleedingEdge"));
        Directory.CreateDirectory(Path.Combine(dir, "Exam"));
        File.WriteAllText(Path.Combine(dir, "Exam", "old.txt"), "old");
        Open();
        ClickDownloadAndWait();
        Assert.Equal("new", File.ReadAllText(Path.Combine(dir, "FireFightingExam.exe")));
        Assert.True(File.Exists(Path.Combine(dir, "Exam", "new.txt")));
        Assert.False(File.Exists(Path.Combine(dir, "Exam", "old.txt")));
        Assert.False(File.Exists(Path.Combine(dir, "UnityPlayer.dll")));
        Assert.False(Directory.Exists(Path.Combine(dir, "MonoBleedingEdge")));
    }

    [Theory]
    [InlineData(100, true)] // continued from byte 100
    [InlineData(-1, true)] // the whole package, left by a run whose extraction failed: 416, extracted as it is
    [InlineData(100, false)] // the server sends the whole package: written anew
    public void APackageLeftOnDiskIsResumedWithARangeRequest(int kept, bool honoursRange)
    {
        byte[] package = Serve("1.0.1", "FireFightingExam.exe", new string('e', 3000), "Exam/", "", "Exam/q.txt", "q");
        // -1 stands for the whole package, whose length is known only after Serve.
        kept = kept < 0 ? package.Length : kept;
        Server.HonoursRange = honoursRange;
        Register(dir, "1.0.0");
        File.WriteAllBytes(Path.Combine(dir, "FireFightingExam_1.0.1.zip"), package.Take(kept).ToArray());
        Open();
        ClickDownloadAndWait();
        Assert.Equal(new string('e', 3000), File.ReadAllText(Path.Combine(dir, "FireFightingExam.exe")));
        // Requests without a Range end in a space, so this keeps only range requests; exactly one
        // must start at the kept length.
        Assert.Equal(new[] { $"/exam/FireFightingExam.zip bytes={kept}-" },
            Server.Requests.Where(r => r.EndsWith("-")).ToArray());
    }

    [Fact]
    public void AFailedUpdateShowsTheErrorAndCloses()
    {
        Serve("1.0.1");
        // Replaces the empty package with bytes that are not a zip, so extraction fails.
        File.WriteAllText(Path.Combine(ServerRoot, "exam", "FireFightingExam.zip"), "not a zip");
        Register(dir, "1.0.0");
        File.WriteAllText(Path.Combine(dir, "FireFightingExam.exe"), "old");
        Open();
        Click("BtnDownLoad");
        Until(() => errorShown && !form.Visible, "no error shown");
    }

    [Fact]
    public void StartLearningRunsTheInstalledExamProgram()
    {
        Serve("1.0.1", "a.txt", "a");
        File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FireFightingExam.exe"),
            Path.Combine(dir, "FireFightingExam.exe"));
        File.WriteAllText(Path.Combine(dir, "Version.txt"), "1.0.1");
        Register(dir, "1.0.1");
        Open();
        Assert.Equal("开始学习", Get<Label>("DownTipsText").Text);
        Registry.CurrentUser.DeleteSubKeyTree(KeyPath); // the exam program writes it anew
        Click("BtnDownLoad");
        Until(() =>
        {
            // closed each time: Mono keeps the values an open key read, even once another process writes them
            using RegistryKey key = Registry.CurrentUser.OpenSubKey(KeyPath);
            // key is null until the program writes it; ?. and && stop before the second GetValue.
            return key?.GetValue("RunPath") as string == dir && key.GetValue("Version") as string == "1.0.1";
        }, "the exam program did not record its RunPath and Version");
    }

    [Fact]
    public void TheProgramCopiedAloneStartsWithItsEmbeddedLibraries()
    {
        Serve("1.0.1", "a.txt", "a");
        string exe = Path.Combine(dir, "FireExamUpdate.exe");
        // Only the updater's assembly is copied, so it must start without its libraries beside it.
        File.Copy(typeof(Form1).Assembly.Location, exe);
        using var program = System.Diagnostics.Process.Start(
            new System.Diagnostics.ProcessStartInfo("mono", $"\"{exe}\"") { UseShellExecute = false, RedirectStandardError = true });
        try
        {
            // GetInfo, the last step of Form1_Load, asks for the package
            Until(() => Server.Requests.Contains("/exam/FireFightingExam.zip ") || program.HasExited, "no start");
            Assert.False(program.HasExited, program.HasExited ? program.StandardError.ReadToEnd() : "");
        }
        finally
        {
            // Killed in finally, so a run that hangs leaves no process behind.
            if (!program.HasExited) program.Kill();
        }
    }
}
