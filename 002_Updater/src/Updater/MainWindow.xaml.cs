/*
 * Updates a desktop program in the working directory: the constructor kills any running instance,
 * fetches an XML changelog from the server, picks the highest-version entry and downloads its zip
 * archive into a TMP folder. The archive's MD5 is checked against the changelog before extraction,
 * then MoveFiles places the extracted files into the program folder, TMP is deleted and the
 * program is relaunched. One progress bar is shared by the stages: download 0–33, verification
 * 34–57, extraction 58–65, moves 66–100. On failure the Retry and Cancel buttons appear, and Retry
 * restarts from the changelog.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;

namespace Updater
{
    /// <summary>
    /// Логика взаимодействия для MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Fallback path for the relaunch after a successful update; replaced by the running
        /// process's executable path when one is found.
        /// </summary>
        string FullPath = Directory.GetCurrentDirectory() + "\\RenraVik.exe"; //если RenraVik не был запущен
        public MainWindow()
        {
            InitializeComponent();

            // Получить все процессы с таким именем
            Process[] processlist = Process.GetProcessesByName("RenraVik");
            // Each matching process is killed so its files can be overwritten; with several
            // instances, the last one's path is kept.
            foreach (Process p in processlist)
            {
                FullPath = p.MainModule.FileName;
                p.Kill();
            }
            StartUpdate();
        }

        /// <summary>
        /// Builds one UpdateInfo per child element of the changelog root, filling fields from known
        /// attributes and ignoring others; any load or parse failure, including a malformed date,
        /// lands in the catch.
        /// </summary>
        private void StartUpdate()
        {
            ObservableCollection<UpdateInfo> UpdateList = new ObservableCollection<UpdateInfo>();
            string ServerPath = "https://cdn1.updates.example/software/";
            string ConfigFile = "changelog.xml";
            string tmpFile = ServerPath + ConfigFile;

            try
            {
                XDocument doc = XDocument.Load(tmpFile);
                foreach (XElement el in doc.Root.Elements())
                {
                    UpdateInfo ui = new UpdateInfo();
                    foreach (XAttribute attrib in el.Attributes())
                    {
                        switch (attrib.Name.ToString())
                        {
                            case "programversion":
                                ui.Version = attrib.Value;
                                break;
                            case "date":
                                // Date is read in day.month.year order: part 2 is the year, part 1
                                // the month, part 0 the day.
                                string[] DatePart = attrib.Value.Split('.');
                                ui.Date = new DateTime(Convert.ToInt32(DatePart[2]), Convert.ToInt32(DatePart[1]), Convert.ToInt32(DatePart[0]));
                                break;
                            case "mainupdatearchive":
                                ui.UpdateArchive = attrib.Value;
                                break;
                            case "mainupdatemd5":
                                ui.ArchiveMD5 = attrib.Value;
                                break;
                        }
                    }
                    UpdateList.Add(ui);
                }
            }
            catch (Exception)
            {
                MessageBox.Show("Нет связи с сетью Internet", "Ошибка!", MessageBoxButton.OK, MessageBoxImage.Hand);
                Message.Text = "Ошибка обновления";
                Buttons.Visibility = Visibility.Visible;
                return;
            }

            // System.Version compares numerically by component, so 1.10 beats 1.9, unlike a string
            // comparison; starting at 0.0 lets any real version win.
            string MaxVersion = "0.0";
            foreach (UpdateInfo update in UpdateList)
            {
                if (new Version(update.Version) > new Version(MaxVersion)) MaxVersion = update.Version;
            }

            // Selects by exact string match on the winning version, taking the first if entries
            // repeat.
            UpdateInfo CurrentUpdate = UpdateList.Where(i => i.Version == MaxVersion).FirstOrDefault();
            StartUpdate(ServerPath, CurrentUpdate);
        }

        private void Retry_Click(object sender, RoutedEventArgs e)
        {
            Buttons.Visibility = Visibility.Hidden;
            Message.Text = "Выполняется обновление, пожалуйста не закрывайте программу и не выключайте компьютер до завершения обновления!";
            StartUpdate();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancel relaunches the executable from the working directory, not FullPath, then
            // closes the updater.
            System.Diagnostics.Process.Start(Directory.GetCurrentDirectory() + "\\RenraVik.exe");
            Close();
        }

        private async void StartUpdate(string ServerPath, UpdateInfo CurrentUpdate)
        {
            try
            {
                Uri uri = new Uri(ServerPath + CurrentUpdate.UpdateArchive);
                // The name carries today's date, so runs on the same day reuse the same file name
                // in TMP.
                string DownloadFileName = "Update_tmp_" + DateTime.Now.ToString("dd.MM.yyyy") + ".zip";
                await DownloadFileAsync(uri, DownloadFileName, Progress);
                // These Progress objects are created on the UI thread, so Report calls from the
                // Task.Run body below are posted back to it, letting the worker update controls.
                IProgress<int> progress = new Progress<int>(value =>
                {
                    Progress.Value = value;
                });

                IProgress<string> text = new Progress<string>(value =>
                {
                    Message.Text = value;
                });

                IProgress<Visibility> visibility = new Progress<Visibility>(value =>
                {
                    Buttons.Visibility = value;
                });

                string tmpDirr = Directory.GetCurrentDirectory() + "\\TMP\\";
                IEnumerable<FileInfo> Files = Directory.GetFiles(tmpDirr).Select(f => new FileInfo(f));
                string fileHash = "";
                bool resultUnzip = false;

                await Task.Run(() =>
                {
                    #region Проверка целостности архива
                    progress.Report(34);

                    // Only the downloaded archive is hashed; if no file has that name, fileHash
                    // keeps its initial value.
                    foreach (FileInfo file in Files
                        .Where(x => x.Name == DownloadFileName))
                    {
                        using (MD5 md5Hash = MD5.Create())
                        {
                            using (var stream = File.OpenRead(file.FullName))
                            {
                                byte[] hash = md5Hash.ComputeHash(stream);
                                // The hash becomes lowercase hex without dashes, and the check
                                // below is an exact, case-sensitive comparison with the changelog
                                // value.
                                fileHash = BitConverter.ToString(hash).Replace("-", "").ToLower();
                            }
                        }
                    }
                    for (int i = 34; i < 58; i++)
                    {
                        progress.Report(i);
                        System.Threading.Thread.Sleep(20);
                    }
                    if (fileHash == CurrentUpdate.ArchiveMD5)
                    {
                        //Распаковка Update
                        ZipFile.ExtractToDirectory(tmpDirr + DownloadFileName, tmpDirr);
                        // The archive is extracted into TMP itself and then deleted, leaving only
                        // extracted content for MoveFiles to pick up.
                        File.Delete(tmpDirr + DownloadFileName);

                        for (int i = 58; i < 66; i++)
                        {
                            progress.Report(i);
                            System.Threading.Thread.Sleep(20);
                        }
                        resultUnzip = true;
                    }
                    else
                    {
                        MessageBox.Show("Проверка загруженных файлов выявила несоответствия, возможно загрузка была прервана, обновление не будет установлено");
                        visibility.Report(Visibility.Visible);
                        text.Report("Ошибка обновления");
                        File.Delete(tmpDirr + DownloadFileName);
                        // On mismatch the archive is discarded and the bar is animated back from
                        // 65 to 0 before the buttons wait for Retry or Cancel.
                        for (int i = 65; i >= 0; i--)
                        {
                            progress.Report(i);
                            System.Threading.Thread.Sleep(10);
                        }
                        resultUnzip = false;
                    }

                    #endregion
                });

                if (resultUnzip)
                {
                    await MoveFiles();
                }
                else
                {
                    return; //ошибка показана, ждём "Повторить" или "Отмена"
                }

                // Reached only after MoveFiles finishes; TMP and anything left in it are removed
                // recursively before relaunching the program at FullPath.
                Directory.Delete(Directory.GetCurrentDirectory() + "\\TMP", true);
                Progress.Value = 100;
                Process.Start(FullPath);
                Close();
            }
            catch (Exception)
            {
                MessageBox.Show("Не удалось загрузить или установить обновление", "Ошибка!", MessageBoxButton.OK, MessageBoxImage.Hand);
                Message.Text = "Ошибка обновления";
                Buttons.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Moves extracted files from TMP into the working directory in two passes: files new to
        /// the directory first, then files replacing existing ones. Both listings are top-level
        /// only, and OldFiles is taken before the first pass, so files moved there are not handled
        /// again.
        /// </summary>
        private async Task MoveFiles()
        {
            IProgress<int> progress = new Progress<int>(value =>
            {
                Progress.Value = value;
            });

            #region Определяем изменившиеся файлы и перемещаем их

            string CurrentDir = Directory.GetCurrentDirectory();
            string tmpDirr = CurrentDir + "\\TMP\\";

            //Выбираем обновленные файлы
            IEnumerable<FileInfo> NewFiles = Directory.GetFiles(tmpDirr).Select(f => new FileInfo(f));
            //Старые файлы
            IEnumerable<FileInfo> OldFiles = Directory.GetFiles(CurrentDir).Select(f => new FileInfo(f));

            await Task.Run(() =>
            {
                int count = NewFiles.Count();
                int value = 66;
                progress.Report(value);
                // Integer division spreads 34 points over the files, e.g. 5 files give step 6 and
                // end at 96; the caller sets 100 afterwards. No files gives step 34.
                int step = 34 / Math.Max(count, 1);

                //Копирование файлов которых нет в каталоге с программой
                foreach (FileInfo file in NewFiles)
                {
                    // The file name is used as the search pattern; no hit means the file is new
                    // and is moved straight in.
                    string[] checkFiles = Directory.GetFiles(CurrentDir, file.Name);
                    if (checkFiles.Length == 0)
                    {
                        File.Move(file.FullName, CurrentDir + "\\" + file.Name);
                        value += step;
                        progress.Report(value);
                    }
                }
                //Замена с сохранением исходного файла файлов, которые присутствуют в каталоге с программой и в обновлении
                foreach (FileInfo oldfile in OldFiles)
                {
                    foreach (FileInfo newfile in NewFiles)
                    {
                        if (oldfile.Name == newfile.Name)
                        {
                            // The existing file is renamed to name_backup, the new one moved in,
                            // then the backup deleted; if a move throws, the backup remains.
                            string backupName = oldfile.Name + "_backup";
                            string fullBackupName = Path.Combine(oldfile.DirectoryName, backupName);
                            File.Move(oldfile.FullName, fullBackupName);
                            File.Move(newfile.FullName, CurrentDir + "\\" + newfile.Name);
                            File.Delete(fullBackupName);
                            value += step;
                            progress.Report(value);
                        }
                    }
                }
            });

            #endregion
        }

        /// <summary>
        /// Creates TMP if needed and downloads into it; the percentage is divided by 3 with integer
        /// division, so the bar reaches at most 33 during download.
        /// </summary>
        private async Task DownloadFileAsync(Uri uri, string DownloadFileName, ProgressBar ProgressBar)
        {
            using WebClient webClient = new WebClient();
            webClient.DownloadProgressChanged += (o, e) =>
            {
                ProgressBar.Value = e.ProgressPercentage / 3;
            };
            string CurrentDir = Directory.GetCurrentDirectory();
            Directory.CreateDirectory(CurrentDir + "\\TMP\\");
            await webClient.DownloadFileTaskAsync(uri, CurrentDir + "\\TMP\\" + DownloadFileName);
        }
    }
}
