/*
 * Checks an installed program against a version published on a server, then downloads, resumes and
 * unpacks its zip package into a chosen folder and launches it. Form1_Load reads the server
 * version and the registry entry, sets isUpdate and isComplete, and picks the button text.
 * Clicking the main button calls StartUpdate or OnComplete, depending on isComplete. StartUpdate
 * hands the work to a background thread that runs DownloadFileWithResume, optionally stops the
 * running program and deletes old files, then runs Decompression on the UI thread through Invoke.
 * The shouldStop flag, set when the form closes, is the signal shared with that thread.
 */
namespace FireExamUpdate;
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using FireExamUpdate.Properties;
using ICSharpCode.SharpZipLib.Zip;
using Microsoft.Win32;
using Ookii.Dialogs;

public partial class Form1 : Form
{
    /// <summary>
    /// Size of each read from the HTTP response stream in the resumable loop; each read is written
    /// to disk and reported as progress before the next one starts.
    /// </summary>
    private const int BufferSize = 8192;
    private const int RetryDelay = 2000; // 重试等待时间 (毫秒)
    /// <summary>
    /// Created by DownloadFileThread and checked in Form1_FormClosing, which aborts it if it is
    /// still alive.
    /// </summary>
    private Thread downloadThread; // 下载线程

    /// <summary>
    /// Win32 imports used by panel1_MouseDown so the borderless form can be dragged by its top
    /// panel.
    /// </summary>
    [DllImport("user32.dll")]
    public static extern bool ReleaseCapture();

    [DllImport("user32.dll")]
    public static extern bool SendMessage(IntPtr hwnd, int wMsg, int wParam, int lParam);

    /// <summary>
    /// Message and hit-test code that make Windows treat a mouse press as a press on the title bar.
    /// </summary>
    private const int WM_NCLBUTTONDOWN = 0xA1;
    private const int HTCAPTION = 0x0002;

    //窗体加载
    private bool isUpdate = false;
    private string currentVersion = string.Empty; //本地版本
    private string serverVersion = string.Empty; //最新版本 
    /// <summary>
    /// The single package location, used both for the download and by GetInfo in Form1_Load to show
    /// the space needed.
    /// </summary>
    private string downloadUrl = "http://download.example/exam/FireFightingExam.zip";
    private string localExamPath = string.Empty; //本地路径
    /// <summary>
    /// Response and file streams of DownloadFile, kept in fields so Form1_FormClosing can close
    /// them.
    /// </summary>
    private Stream st, so;
    /// <summary>
    /// Set in StartUpdate, read by Decompression and removed by DeleteZip after unpacking.
    /// </summary>
    private string downloadFile = ""; //下载到本地的zip文件

    /// <summary>
    /// Subkey under the current-user hive that GetLocalVersion opens to read the install folder and
    /// version.
    /// </summary>
    public string registryKeyPath = "SOFTWARE\\WELSAREL\\FireFightingExam"; //注册表路径

    /// <summary>
    /// True once the installed version matches the server or unpacking has finished; the main
    /// button then launches the program instead of downloading.
    /// </summary>
    private bool isComplete = false; //是否准备就绪

    private string needSize = string.Empty;

    /// <summary>
    /// Set by Form1_FormClosing and polled by the download loop between reads and retries; when it
    /// is set, the worker thread also suppresses its error dialog.
    /// </summary>
    private bool shouldStop = false; // 控制下载线程的取消标志

    public Form1()
    {
        // 订阅 AssemblyResolve 事件
        AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;

        // The resolver is attached before InitializeComponent, so it is in place before any other
        // form code runs.
        InitializeComponent();
    }

    /// <summary>
    /// Supplies libraries embedded in this executable when the runtime cannot find them on disk.
    /// The requested full name is reduced to its simple name. An assembly already loaded under that
    /// name is returned, so each library is loaded only once.
    /// </summary>
    private System.Reflection.Assembly? CurrentDomain_AssemblyResolve(object? sender, ResolveEventArgs args)
    {
        // 获取所需的 DLL 的程序集名称
        var assemblyName = new System.Reflection.AssemblyName(args.Name).Name;
        // 已加载的程序集直接返回，同一个库只加载一份
        foreach (var loaded in AppDomain.CurrentDomain.GetAssemblies())
        {
            if (loaded.GetName().Name == assemblyName)
                return loaded;
        }

        // The resource name is built from the namespace of this method's declaring type plus
        // ".res.lib.<name>.dll". Returning null when no such resource exists lets normal
        // resolution fail.
        var resourceName =
            $"{System.Reflection.MethodBase.GetCurrentMethod()?.DeclaringType?.Namespace}.res.lib.{assemblyName}.dll";

        using (var stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName))
        {
            if (stream != null)
            {
                // Reads the whole resource in one call into a buffer sized from the stream length,
                // then loads the assembly from those bytes.
                var assemblyData = new Byte[stream.Length];
                stream.Read(assemblyData, 0, assemblyData.Length);
                return System.Reflection.Assembly.Load(assemblyData);
            }

            return null;
        }
    }

    /// <summary>
    /// Sets the window to its folded height of 290, which hides the install path area laid out from
    /// y 300 down, and hides the download controls before deciding the state.
    /// </summary>
    private void Form1_Load(object? sender, EventArgs e)
    {
        this.Height = 290;
        this.TipsText.Text = "";
        this.DownTipsText.Text = "";
        FilePathText.Text = "";
        SelectFileArrow.Visible = false;
        SelectFileBtn.Visible = false;
        Logo1.Visible = true;
        Logo2.Visible = false;
        DownLoadingText.Visible = false;
        DownLoadSizeText.Visible = false;
        DownLoadBar.Visible = false;


        // Both lookups run synchronously on the UI thread during load, so the window waits for the
        // server's reply.
        serverVersion = GetNetVersion();
        GetLocalVersion();

        // 初始化
        FilePathText.Text = this.localExamPath;
        // The versions are compared as exact strings. Equal means ready to launch, different means
        // an update, and an empty local version means a fresh install where the path picker is
        // offered.
        if (!string.IsNullOrWhiteSpace(currentVersion))
        {
            if (currentVersion == serverVersion)
            {
                Logo1.Visible = false;
                Logo2.Visible = true;
                this.DownTipsText.Text = "开始学习";
                isComplete = true;
            }
            else
            {
                this.TipsText.Text = $"检测到新版本{serverVersion},请点击下方按钮下载最新版本";
                this.DownTipsText.Text = "立即更新";
            }

            // isUpdate makes the worker thread stop the running program and delete the previous
            // files before unpacking.
            this.isUpdate = true;
        }
        else
        {
            this.TipsText.Text = "未获取到软件信息,是否下载最新版本？";
            this.DownTipsText.Text = "下载并安装软件";
            SelectFileArrow.Visible = true;
            SelectFileBtn.Visible = true;
            this.isUpdate = false;
        }

        // Reads the package's Content-Length and formats it with GetSize; for example, 1572864
        // bytes shows as 1.50MB.
        needSize = GetInfo(downloadUrl);
        NeedSizeText.Text = "解压所需空间：" + needSize;
    }

    /// <summary>
    /// Replaces the install folder with the chosen folder plus a fixed subfolder; for example,
    /// choosing D:\Apps gives D:\Apps\FireFightingExam. Cancelling the dialog yields an empty
    /// string and leaves the old path unchanged.
    /// </summary>
    private void BtnChangeFile_Click(object sender, EventArgs e)
    {
        string path = SelectPath();
        if (!string.IsNullOrWhiteSpace(path))
        {
            localExamPath = path + "\\FireFightingExam";
            FilePathText.Text = localExamPath;
        }
    }

    //获取当前本地版本号
    public void GetLocalVersion()
    {
        RegistryKey cuKey = Registry.CurrentUser;
        RegistryKey? regKey = null;
        try
        {
            // 尝试打开子项
            regKey = cuKey.OpenSubKey(registryKeyPath, true);

            localExamPath = regKey.GetValue("RunPath").ToString();
            currentVersion = regKey.GetValue("Version").ToString();

            // A recorded path whose executable is missing counts as not installed. The version is
            // cleared so Form1_Load offers a fresh install, and the recorded path is kept as the
            // target.
            if (!string.IsNullOrEmpty(localExamPath))
            {
                if
                    (
                        !System.IO.File.Exists
                        (
                            localExamPath +
                            "\\FireFightingExam.exe"
                        )
                    )
                {
                    currentVersion = string.Empty;
                }
            }
            else
            {
                // Default folder when the key exists but holds an empty path; the version read
                // above is kept in that case.
                localExamPath = "C:\\FireFightingExam";
            }
        }
        catch (Exception)
        {
            // Any failure while reading the key falls back to the default folder, replacing a path
            // that may already have been read.
            localExamPath = "C:\\FireFightingExam";
        }
        finally
        {
            // 确保注册表项都被关闭
            if (cuKey != null)
                cuKey.Close();
            if (regKey != null)
                regKey.Close();
        }
    }

    /// <summary>
    /// 获取最新版本号
    /// </summary>
    /// <returns></returns>
    public string GetNetVersion()
    {
        // The whole response body is returned as the version, with no trimming, so it must match
        // the registry value exactly for Form1_Load to treat the install as current.
        string url = "http://download.example/exam/varsion.txt";
        System.Net.HttpWebRequest req = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(url);
        System.Net.HttpWebResponse res = (System.Net.HttpWebResponse)req.GetResponse();
        StreamReader sr = new StreamReader(res.GetResponseStream(), System.Text.Encoding.UTF8);
        string version = sr.ReadToEnd();
        sr.Close();
        return version;
    }
    /// <summary>
    /// //删除旧文件
    /// </summary>
    public void DeleteOldFile()
    {
        // Removes only these listed folders and files of the previous install; other content of
        // localExamPath stays. Missing items are skipped by the helpers below.
        DeleteDirectory(localExamPath + "\\Exam");
        DeleteDirectory(localExamPath + "\\FireFightingExam_Data");
        DeleteDirectory(localExamPath + "\\MonoBleedingEdge");
        DeleteFile(localExamPath + "\\FireFightingExam.exe");
        DeleteFile(localExamPath + "\\UnityCrashHandler64.exe");
        DeleteFile(localExamPath + "\\UnityPlayer.dll");
    }

    private void DeleteDirectory(string fileFullPath)
    {
        if (System.IO.Directory.Exists(fileFullPath))
        {
            // Recursive delete, so everything below the folder is removed too.
            System.IO.Directory.Delete(fileFullPath, true);
        }
    }

    private void DeleteFile(string fileFullPath)
    {
        if (System.IO.File.Exists(fileFullPath))
        {
            System.IO.File.Delete(fileFullPath);
        }
    }

    //删除压缩包
    public void DeleteZip()
    {
        // Removes the downloaded package after unpacking; nothing happens if it is already gone.
        if (System.IO.File.Exists(downloadFile))
        {
            System.IO.File.Delete(downloadFile);
        }
    }

    //关闭进程
    public static void KillProcess(String strProcessesByName)
    {
        //strProcessesByName: 要杀的进程名，不用加 .exe 扩展名（例如：记事本程序的进程名为 notepad )
        Process[] ps = Process.GetProcesses();
        // Compares each process name exactly, without an extension, and kills every match.
        foreach (Process p in ps)
        {
            // InvalidOperationException is ignored, which covers a process that exits before Kill
            // runs.
            try
            {
                if (p.ProcessName == strProcessesByName)
                    p.Kill();
            }
            catch (InvalidOperationException)
            {
            }
        } //foreach
    }

    /// <summary>
    /// Creates the target folder, switches the window to progress mode and starts the background
    /// download. The package file name includes serverVersion; for example, version 1.0.3 gives
    /// FireFightingExam_1.0.3.zip in the install folder. A partial file left by an earlier run for
    /// the same version is therefore found and resumed.
    /// </summary>
    public void StartUpdate()
    {
        if (!System.IO.Directory.Exists(localExamPath))
        {
            System.IO.Directory.CreateDirectory(localExamPath);
        }

        this.Height = 290;
        BtnDownLoad.Visible = false;
        DownTipsText.Visible = false;
        SelectFileArrow.Visible = false;
        SelectFileBtn.Visible = false;
        Logo1.Visible = false;
        Logo2.Visible = true;
        DownLoadingText.Visible = true;
        DownLoadSizeText.Visible = true;
        DownLoadBar.Visible = true;

        //获取到url
        downloadFile = this.localExamPath + "\\FireFightingExam_" + serverVersion + ".zip";

        //创建新线程用于下载和解压
        DownloadFileThread(downloadUrl, downloadFile);
    }

    /// <summary>
    /// Resets the progress display on the UI thread, then starts a thread that downloads the
    /// package, optionally clears the old install and calls Decompression through Invoke because
    /// Decompression touches controls. DownloadFileWithResume retries its own failures, so this
    /// catch mainly sees errors from stopping processes, deleting files or unpacking; Invoke
    /// rethrows the unpacking errors on this thread. Unless the form is closing, the error is shown
    /// and the application exits.
    /// </summary>
    private void DownloadFileThread(string fileUrl, string filePath)
    {
        // 更新 UI 以显示下载开始状态
        DownLoadingText.Text = $"正在下载  {serverVersion}  版本";
        DownLoadBar.Value = 0;
        DownLoadSizeText.Text = "0MB / 0MB (0%)";

        // 创建新线程用于下载
        downloadThread = new Thread(() =>
        {
            try
            {
                // 开始下载并处理断点续传
                DownloadFileWithResume(fileUrl, filePath);

                //更新程序
                if (isUpdate)
                {
                    // The old program is stopped before its files are deleted and before new ones
                    // are unpacked into the same folder.
                    KillProcess("FireFightingExam");
                    DeleteOldFile();
                }

                // 下载完成后在界面线程上进行解压
                this.Invoke(new Action(() => Decompression(localExamPath)));
            }
            catch (Exception ex)
            {
                // 窗口关闭时线程被中止，不再提示
                if (!shouldStop)
                {
                    this.Invoke(new Action(() =>
                    {
                        System.Windows.Forms.MessageBox.Show(ex.ToString(), "错误",
                            System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                        System.Windows.Forms.Application.Exit();
                    }));
                }
            }
        });

        // 启动下载线程
        downloadThread.Start();
    }

    /// <summary>
    /// Downloads with HTTP range requests, appending to any partial file, and loops until the file
    /// is complete or shouldStop is set. Each attempt asks for bytes from existingFileSize onward.
    /// For example, with 1000 bytes on disk the request is "bytes=1000-", and a 206 reply with
    /// Content-Length 9000 gives totalBytes 10000. Every exception, including the ones thrown
    /// below, is caught and retried after RetryDelay, so a failing server keeps this loop running
    /// until the form closes.
    /// </summary>
    private void DownloadFileWithResume(string fileUrl, string destinationFilePath)
    {
        // 如果存在部分下载的文件，计算已下载部分的字节数
        long existingFileSize = 0;
        if (System.IO.File.Exists(destinationFilePath))
        {
            FileInfo fileInfo = new FileInfo(destinationFilePath);
            existingFileSize = fileInfo.Length;
        }

        long totalBytes = 0;
        bool downloadComplete = false;

        // 使用 HttpClient 下载文件
        while (!downloadComplete && !shouldStop) //!downloadComplete没有下载完成
        {
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    // 如果已经下载部分文件，从下载的字节数开始请求
                    client.DefaultRequestHeaders.Range = new RangeHeaderValue(existingFileSize, null);

                    using (HttpResponseMessage response =
                           client.GetAsync(fileUrl, HttpCompletionOption.ResponseHeadersRead).Result)
                    {
                        // 检查请求是否成功，如果是 416 错误且已下载部分与服务器文件大小一致，文件已经下载完成
                        if (response.StatusCode == HttpStatusCode.RequestedRangeNotSatisfiable)
                        {
                            // A 416 reply carries the full size in Content-Range. If that size
                            // equals the bytes on disk, the file is complete, and continue ends
                            // the loop through its condition without the delay.
                            downloadComplete = response.Content.Headers.ContentRange?.Length == existingFileSize;
                            if (downloadComplete)
                                continue;
                            throw new Exception("请求的范围不在可用范围内，请检查已下载部分的大小与服务器文件大小是否匹配。");
                        }

                        if (!response.IsSuccessStatusCode && response.StatusCode != HttpStatusCode.PartialContent)
                        {
                            throw new Exception($"服务器返回错误代码: {response.StatusCode}");
                        }

                        // 服务器未按范围返回时，从头重新写入文件
                        if (response.StatusCode != HttpStatusCode.PartialContent)
                        {
                            // A 200 reply carries the whole file, so the counter resets. The
                            // FileStream below then opens with Create and overwrites the file
                            // instead of appending.
                            existingFileSize = 0;
                        }

                        // 获取文件的总大小
                        long? contentLength = response.Content.Headers.ContentLength;
                        if (contentLength.HasValue)
                        {
                            // Content-Length covers only this reply, so the total adds the bytes
                            // already on disk.
                            totalBytes = existingFileSize + contentLength.Value;
                        }
                        else
                        {
                            throw new Exception("无法获取文件的总大小");
                        }

                        // 开始下载并保存文件
                        using (var stream = response.Content.ReadAsStreamAsync().Result)
                        {
                            using (var fileStream = new FileStream(destinationFilePath,
                                       existingFileSize > 0 ? FileMode.Append : FileMode.Create,
                                       FileAccess.Write, FileShare.None))
                            {
                                byte[] buffer = new byte[BufferSize];
                                long totalBytesRead = existingFileSize;
                                int bytesRead;
                                bool isReading = true;
                                do
                                {
                                    // 检查是否接收到停止下载的信号
                                    if (shouldStop)
                                    {
                                        // Leaving the read loop here keeps downloadComplete false,
                                        // and the outer loop condition then exits because of
                                        // shouldStop.
                                        isReading = false; // 停止下载
                                    }
                                    else
                                    {
                                        bytesRead = stream.Read(buffer, 0, buffer.Length);

                                        // 如果没有数据读取，表示文件下载完成
                                        if (bytesRead == 0)
                                        {
                                            isReading = false;
                                            // A stream that ends early leaves downloadComplete
                                            // false. existingFileSize already holds the bytes
                                            // written, so the next attempt resumes from there
                                            // after the delay.
                                            if (totalBytesRead == totalBytes)
                                            {
                                                downloadComplete = true;
                                            }
                                        }
                                        else
                                        {
                                            fileStream.Write(buffer, 0, bytesRead);
                                            totalBytesRead += bytesRead;
                                            // Keeps the resume point current, so an exception
                                            // mid-stream retries from the last written byte.
                                            existingFileSize = totalBytesRead;

                                            // 更新下载进度
                                            double percentage = (double)totalBytesRead / totalBytes * 100;
                                            // For example, 5242880 of 10485760 bytes reads 5.00MB
                                            // / 10.00MB (50.00%). The bar takes the percentage
                                            // truncated to an integer, within its default 0 to 100
                                            // range.
                                            string progressText = $"{(totalBytesRead / 1048576.0):F2}MB / {(totalBytes / 1048576.0):F2}MB ({percentage:F2}%)";

                                            // Invoke blocks this thread until the UI has applied
                                            // the update, once for each read.
                                            this.Invoke(new Action(() => 
                                            {
                                                DownLoadBar.Value = (int)percentage;
                                                DownLoadSizeText.Text = progressText;
                                            }));
                                        }
                                    }
                                } while (isReading);
                            }
                        }
                    }
                }

                // 等待一段时间后再进行下一次尝试 (避免连续重试)
                Thread.Sleep(RetryDelay);
            }
            catch (Exception)
            {
                // While closing, no delay is added, so the loop condition sees shouldStop at once.
                if (!shouldStop)
                {
                    Thread.Sleep(RetryDelay);
                }
            }
        }
    }

    /// <summary>
    /// 下载更新
    /// </summary>
    /// <param name="URL">下载文件地址</param>
    /// <param name="filename">下载保存的文件名</param>
    /// <param name="prog">下载进度条</param>
    /// <param name="label1">下载状态显示Label</param>
    /// <param name="label2">下载百分比（文件大小）显示Label</param>
    public void DownloadFile
        (
            string URL, string filename, ProgressBar prog,
            Label label1, Label label2
        )
    {
        // Synchronous download on the calling thread, with no resume. The file is recreated and
        // written 1024 bytes at a time, and DoEvents keeps the window repainting. The bar's
        // Maximum is the byte count itself rather than 100. After the copy, it follows the same
        // steps as the threaded path: it clears the old install when updating, then unpacks. Any
        // error shows a dialog and exits once the dialog is acknowledged.
        label1.Text = $"正在下载  {serverVersion}  版本";

        float percent = 0;
        try
        {
            System.Net.HttpWebRequest Myrq = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(URL);
            System.Net.HttpWebResponse myrp = (System.Net.HttpWebResponse)Myrq.GetResponse();
            Myrq.ServicePoint.Expect100Continue = false;
            long totalBytes = myrp.ContentLength;
            if (prog != null)
            {
                prog.Maximum = (int)totalBytes;
            }

            // The streams go into the st and so fields so Form1_FormClosing can close them
            // mid-download.
            st = myrp.GetResponseStream();
            so = new System.IO.FileStream(filename, System.IO.FileMode.Create);
            long totalDownloadedByte = 0;
            byte[] by = new byte[1024];
            int osize = st.Read(by, 0, by.Length);
            while (osize > 0)
            {
                totalDownloadedByte = osize + totalDownloadedByte;
                so.Write(by, 0, osize);
                if (prog != null)
                {
                    prog.Value = (int)totalDownloadedByte;
                }

                osize = st.Read(by, 0, by.Length);
                // Percent is taken against the response's Content-Length. For example, 524288 of
                // 1048576 bytes gives 50.00, and the label reads 512.00KB/1.00MB(50.00%).
                percent = (float)totalDownloadedByte / (float)totalBytes * 100;
                label2.Text = GetSize(totalDownloadedByte) + "/" + GetSize(totalBytes) + "(" + percent.ToString("F2") +
                              "%)";
                System.Windows.Forms.Application.DoEvents(); //必须加注这句代码，否则label1将因为循环执行太快而来不及显示信息
            }

            so.Close();
            st.Close();
            //更新程序
            if (isUpdate)
            {
                KillProcess("FireFightingExam");
                DeleteOldFile();
            }

            // 下载完成后进行解压
            Decompression(localExamPath);
        }
        catch (Exception ex)
        {
            DialogResult result = System.Windows.Forms.MessageBox.Show(ex.ToString(), "错误",
                System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Question);
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                System.Windows.Forms.Application.Exit();
            }
        }
    }

    //解压缩
    public void Decompression(string unZipPath, string password = null)
    {
        // Runs on the UI thread and reads the package at downloadFile entry by entry with
        // ZipInputStream, calling DoEvents after each chunk so progress shows. Each entry name is
        // joined to unZipPath with slashes normalised to '/', and the entry is skipped unless
        // IsInsideFolder confirms it resolves inside the target. Afterwards the streams are
        // closed, the zip is deleted, and the window switches to the launch state with isComplete
        // set.
        DownLoadingText.Visible = false;
        DownLoadBar.Value = 0;
        System.IO.FileStream fs = null;
        ZipInputStream zipEntryStream = null;
        ZipEntry ent = null;
        string fileName;
        int unPro = 0;
        if (!Directory.Exists(unZipPath))
        {
            Directory.CreateDirectory(unZipPath);
        }

        System.IO.FileStream unBytes = new System.IO.FileStream(downloadFile, System.IO.FileMode.Open,
            System.IO.FileAccess.Read);

        zipEntryStream = new ZipInputStream(unBytes); // ZipInputStream 是处理压缩的文件流最主要的类
        if (!string.IsNullOrEmpty(password))
        {
            zipEntryStream.Password = password; //设置解压密码，如果没有，可以不设  
        }

        // GetNextEntry returns null after the last entry, which ends the loop.
        while ((ent = zipEntryStream.GetNextEntry()) != null) //调用 GetNextEntry() 方法，判断该 zip 文件是否已经读完 若读完则返回 null
        {
            if (!string.IsNullOrEmpty(ent.Name))
            {
                fileName = Path.Combine(unZipPath,
                    ent.Name); // Path.Combine() 合并两个路径-即在现有绝对路径后面直接添加需要创建的文件名或文件夹名。  
                fileName = fileName.Replace('\\', '/');
                if (!IsInsideFolder(unZipPath, fileName)) // 条目路径必须位于解压目录之内
                {
                    continue;
                }

                // Entries ending in '/' are directory records; all others are files.
                if (fileName.EndsWith("/")) // 根据尾部是不是"/"来判断是创建文件夹还是解压文件
                {
                    Directory.CreateDirectory(fileName);
                }
                else //如果是文件
                {
                    // Creates the parent folder because an archive may list files without a
                    // separate entry for their folder.
                    Directory.CreateDirectory(Path.GetDirectoryName(fileName)); // 条目所在的文件夹可能没有单独的条目
                    fs = File.Create(fileName); //创建指定文件  
                    // Each file is copied through a 10 MB buffer until Read returns 0.
                    int size = 10485760;
                    byte[] data = new byte[size]; //指定读写数据的大小  
                    while (true)
                    {
                        size = zipEntryStream.Read(data, 0, data.Length); //读取数据  
                        if (size > 0)
                        {
                            fs.Write(data, 0, size); //将读取到的数据写入生成的文件  
                            //解压进度
                            var percentage = (float)(unPro) / (float)unBytes.Length;
                            if (percentage > (0.95f))
                            {
                                DownLoadSizeText.Text = "解压资源中......" + string.Format("{0:P}", 0.99f);
                                DownLoadBar.Value = 99;
                            }
                            else
                            {
                                DownLoadSizeText.Text = "解压资源中......" + string.Format("{0:P}", percentage);
                                DownLoadBar.Value = (int)(percentage * 100);
                                unPro += size;
                            }

                            Console.WriteLine("解压资源: " + (int)(percentage * 100));
                        }
                        else
                        {
                            break;
                        }

                        System.Windows.Forms.Application.DoEvents(); //必须加注这句代码，否则label1将因为循环执行太快而来不及显示信息
                    }

                    fs.Close(); // 关闭当前解压的文件
                }
            }
        }

        if (fs != null)
        {
            fs.Close();
            fs.Dispose();
        }

        if (zipEntryStream != null)
        {
            zipEntryStream.Close();
            zipEntryStream.Dispose();
        }

        if (ent != null)
        {
            ent = null;
        }

        unBytes.Close();

        GC.Collect();
        GC.Collect(1);

        // The package is removed only after the streams reading it have been closed above.
        DeleteZip();

        SelectFileArrow.Visible = false;
        SelectFileBtn.Visible = false;
        Logo2.Visible = true;
        Logo1.Visible = false;
        DownLoadingText.Visible = false;
        DownLoadSizeText.Visible = false;
        DownLoadBar.Visible = false;
        DownTipsText.Text = "开始学习";
        DownTipsText.Visible = true;
        BtnDownLoad.Visible = true;
        // From here, a click on the main button runs OnComplete.
        isComplete = true;
    }
    
    // 判断路径是否位于指定目录之内
    private static bool IsInsideFolder(string baseFolder, string path)
    {
        // Both paths are resolved to absolute form, so ".." segments are applied and '/' becomes
        // the system separator; then a case-insensitive prefix check is made. The added trailing
        // separator matters. For base C:\App the root is C:\App\, so C:\App2\x is rejected, and
        // C:\App\..\x resolves to C:\x and is rejected too.
        string root = Path.GetFullPath(baseFolder);
        if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()) &&
            !root.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
        {
            root += Path.DirectorySeparatorChar;
        }

        string full = Path.GetFullPath(path);
        return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
    }

    // 窗口关闭时取消下载线程
    private void Form1_FormClosing(object sender, FormClosingEventArgs e)
    {
        // 设置停止下载的标志
        shouldStop = true;

        // 如果下载线程正在运行，则中止它
        if (downloadThread != null && downloadThread.IsAlive)
        {
            // The flag is set first so the worker's catch sees it and skips its error dialog. The
            // thread is then aborted if it is still running, and DownloadFile's streams are
            // closed.
            downloadThread.Abort(); // 强制中止下载线程
        }

        // 关闭文件流
        if (st != null)
        {
            st.Close();
        }

        if (so != null)
        {
            so.Close();
        }
    }

    /// <summary>
    /// 选择要生成的EXE
    /// </summary>
    /// <returns></returns>
    private string SelectPath()
    {
        // Returns the chosen folder, or an empty string when the dialog is cancelled;
        // BtnChangeFile_Click treats the empty string as no change.
        VistaFolderBrowserDialog vs = new VistaFolderBrowserDialog();
        vs.Description = "请选择下载程序目录";
        if (vs.ShowDialog() == DialogResult.OK)
        {
            return vs.SelectedPath;
        }
        else
            return "";
    }

    private void panel1_MouseDown(object sender, MouseEventArgs e)
    {
        //调用移动无窗体控件函数     
        ReleaseCapture();
        // Releasing the mouse capture and sending a caption press hands the drag to Windows, which
        // moves the window until the button is released.
        SendMessage(this.Handle, WM_NCLBUTTONDOWN, HTCAPTION, 0);
    }

    /// <summary>
    /// True while the window is at the short height, where the path section lies below the visible
    /// area.
    /// </summary>
    private bool isFold = true;

    /// <summary>
    /// 更改选择文件窗口
    /// </summary>
    public void ChangeSelectFileWindow()
    {
        // Toggles between 290 and 380 pixels. The taller height reveals the install path, the
        // change button and the size line, which are laid out from y 300 down.
        isFold = !isFold;
        if (isFold)
        {
            this.Height = 290;
        }
        else
        {
            this.Height = 380;
        }
    }

    private void SelectFileBtn_Click(object sender, EventArgs e)
    {
        ChangeSelectFileWindow();
    }

    private void SelectFileArrow_Click(object sender, EventArgs e)
    {
        ChangeSelectFileWindow();
    }

    public void OnComplete()
    {
        // Starts the executable in localExamPath and exits this tool; Windows accepts the '/' in
        // the path as a separator.
        string filepath = this.localExamPath + "/FireFightingExam.exe";
        System.Diagnostics.Process.Start(filepath);
        System.Windows.Forms.Application.Exit();
    }

    /// <summary>
    /// The image button and the label drawn over it use the same dispatch on isComplete.
    /// </summary>
    private void BtnDownLoad_Click(object sender, EventArgs e)
    {
        if (isComplete)
            this.OnComplete();
        else
            StartUpdate();
    }

    private void DownTipsText_Click(object sender, EventArgs e)
    {
        if (isComplete)
            this.OnComplete();
        else
            StartUpdate();
    }

    private void BtnMin_Click(object sender, EventArgs e)
    {
        this.WindowState = FormWindowState.Minimized;
    }

    /// <summary>
    /// Application.Exit raises FormClosing, which stops the download thread.
    /// </summary>
    private void BtnClose_Click(object sender, EventArgs e)
    {
        // 关闭窗口并退出应用程序
        System.Windows.Forms.Application.Exit();
    }

    private void TipsText_Click(object sender, EventArgs e)
    {
    }

    private string GetInfo(string URL)
    {
        string outString = "";
        long filesize = 0;
        if (URL.ToLower().StartsWith("http://"))
        {
            System.Net.HttpWebRequest req;
            System.Net.HttpWebResponse resp;

            req = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(URL);
            req.MaximumAutomaticRedirections = 4;
            req.MaximumResponseHeadersLength = 4;
            req.Credentials = System.Net.CredentialCache.DefaultCredentials;

            resp = (System.Net.HttpWebResponse)req.GetResponse();
            filesize = resp.ContentLength;
            resp.Close();

            outString += GetSize(filesize);
        }

        return outString;
    }

    /// <summary>
    /// Picks the largest unit the value reaches among GB, MB and KB, using powers of 1024, and
    /// prints two decimals. For example, 1572864 gives 1.50MB and 512 gives 0.50KB, so values under
    /// 1 KB still show in KB.
    /// </summary>
    private string GetSize(long L)
    {
        string outS = "";
        float size;
        if (L >= 1073741824)
        {
            size = (float)(L / 1073741824.0);
            outS = "GB";
        }
        else if (L >= 1048576)
        {
            size = (float)(L / 1048576.0);
            outS = "MB";
        }
        else
        {
            size = (float)(L / 1024.0);
            outS = "KB";
        }

        return size.ToString("0.00") + outS;
    }
}
