/*
 * Opens a URL in a web browser on Windows by trying a chain of launch methods, each falling back
 * to the next. OpenBrowserUrl is the entry point: it tries OpenChrome, then OpenIe when that
 * returns false, then OpenDefaultBrowserUrl, which it also uses if an exception escapes.
 * OpenChrome and OpenIe search App Paths registry keys under HKLM and HKCU, in both the native and
 * WOW6432Node views, for a launcher path. OpenDefaultBrowserUrl reads the http open command from
 * HKCR instead. A launch counts as successful when Process.Start returns a non-null Process, and
 * no state is kept between calls.
 */
using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;
using System.Windows.Forms;


namespace UnifyTool.Module.BasicSetting
{
   public class BrowserHelper
    {
       public static void OpenBrowserUrl(string url)
        {
            try
            {
                // A false result means every launch attempt returned null, because OpenChrome
                // catches its own launch exceptions; the chain therefore usually advances on false
                // rather than through the catch below.
                bool bOpenSucceed = OpenChrome(url);
                if (!bOpenSucceed)
                {
                    bOpenSucceed = OpenIe(url);
                }
                if (!bOpenSucceed)
                {
                    OpenDefaultBrowserUrl(url);
                }
            }
            catch
            {
                OpenDefaultBrowserUrl(url);
            }
        }

       /// <summary>
       /// Returns true when a launch attempt yields a Process, and false when all attempts produce
       /// none.
       /// </summary>
       public static bool OpenIe(string url)
       {
           //的安装路径
           string InsPath = "";
           bool isOk;

           //打开注册表
           // 64bit on 32bit
           string key = @"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\iexplore.exe";
           // The registry is checked in four places in order: HKLM native, HKLM WOW6432Node, HKCU
           // native and HKCU WOW6432Node. A key's unnamed default value is accepted only when it
           // ends with iexplore.exe, compared case-insensitively.
           RegistryKey regkey = Registry.LocalMachine.OpenSubKey(key);

           // 64bit on 64bit
           if (regkey != null && regkey.GetValue("").ToString().ToLower().EndsWith("iexplore.exe"))
           {
               InsPath = regkey.GetValue("").ToString();
           }
           else
           {
               key = @"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\App Paths\iexplore.exe";
               regkey = Registry.LocalMachine.OpenSubKey(key);
               if (regkey != null && regkey.GetValue("").ToString().ToLower().EndsWith("iexplore.exe"))
               {
                   InsPath = regkey.GetValue("").ToString();
               }
               else
               {
                   key = @"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\iexplore.exe";
                   regkey = Registry.CurrentUser.OpenSubKey(key);
                   if (regkey != null && regkey.GetValue("").ToString().ToLower().EndsWith("iexplore.exe"))
                   {
                       InsPath = regkey.GetValue("").ToString();
                   }
                   else
                   {
                       key = @"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\App Paths\iexplore.exe";
                       regkey = Registry.CurrentUser.OpenSubKey(key);
                       if (regkey != null && regkey.GetValue("").ToString().ToLower().EndsWith("iexplore.exe"))
                       {
                           InsPath = regkey.GetValue("").ToString();
                       }
                   }
               }
           }

           // When no registry path points to an existing file, InsPath falls back to fixed names
           // so the retry below always has something to start.
           if (InsPath.Length <= 0 || !File.Exists(InsPath))
           {
           InsPath = "C:\\Program Files (x86)\\Google\\Chrome\\Application\\chrome.exe";
           if (!File.Exists(InsPath))
           {
               InsPath = "iexplore.exe";
            }
          }

           // iexplore.exe is started first by its bare name, and InsPath is tried only if that
           // returns null; any exception moves to the catch, which retries InsPath alone.
           try
           {
               Process myProcess= Process.Start("iexplore.exe", url);
               if(myProcess == null && InsPath.Length > 0)
               {
                   myProcess = Process.Start(InsPath, url);
               }
               if (myProcess != null)
               {
                   return true; 
               }
               else
               {
                   return false;
               }

           }
           catch
           {
               try
               {
                   Process myProcess = Process.Start(InsPath, url);
                   if (myProcess != null)
                   {
                       return true; 
                   }
                   return false;
               }
               catch
               {
               }
           }
           // This point is reached only when both the first attempt and the InsPath retry threw,
           // because every other path returns earlier. It then launches from one of the two
           // standard Internet Explorer install folders without the shell and with no window. isOk
           // ends false if neither file exists or Process.Start returns null.
           isOk = true;
           if (File.Exists(@"C:\Program Files\Internet Explorer\iexplore.exe"))
           {
               //打开IE浏览器
               if (Process.Start(new ProcessStartInfo
               {
                   FileName = @"C:\Program Files\Internet Explorer\iexplore.exe",
                   Arguments = url,
                   UseShellExecute = false,
                   CreateNoWindow = true
               }) == null)
               {
                   isOk = false;
               }
           }
           else if (File.Exists(@"C:\Program Files (x86)\Internet Explorer\iexplore.exe"))
           {
               //64bit
               if (Process.Start(new ProcessStartInfo
               {
                   FileName = @"C:\Program Files (x86)\Internet Explorer\iexplore.exe",
                   Arguments = url,
                   UseShellExecute = false,
                   CreateNoWindow = true
               }) == null)
               {
                   isOk = false;
               }
           }
           else
           {
               isOk = false;
           }
           return isOk;
       }
        /// <summary>
        /// Starts the executable named in the http protocol's registered open command, passing it
        /// the URL. On failure it asks explorer.exe to open the URL and, if that returns null,
        /// starts the URL itself. An exception from these fallbacks is shown in a message box, not
        /// rethrown.
        /// </summary>
        public static void OpenDefaultBrowserUrl(string url)
        {
            try
            {
                //获取注册表里面的默认浏览器路径
                RegistryKey selfKey = Registry.ClassesRoot.OpenSubKey("http\\shell\\open\\command\\");
                if (selfKey != null)
                {
                    string innertext = selfKey.GetValue("").ToString();
                    // The search is ordinal and case-sensitive, so only an all-lowercase or
                    // all-uppercase extension is found.
                    int n = innertext.IndexOf(".exe",StringComparison.Ordinal);
                    if (n == -1)
                    {
                        n = innertext.IndexOf(".EXE", StringComparison.Ordinal);
                    }
                    // The command value is assumed to start with a quote. For "C:\B\b.exe" "%1", n
                    // is 7 and Substring(1, 10) yields C:\B\b.exe, which drops the leading quote
                    // and ends on the last letter of the extension.
                    string desktopDirection = innertext.Substring(1, n + 3);
                    if (File.Exists(desktopDirection))
                    {
                        //打开默认浏览器
                        Process.Start(desktopDirection, url);
                    }
                    else
                    {
                        // The extracted path is not an existing file, so explorer.exe is asked to
                        // open the URL; the URL is started directly only if that call returns
                        // null.
                        if (Process.Start("explorer.exe", url) == null)
                        {
                            Process.Start(url);
                        }
                    }
                }
                else
                {
                    if (Process.Start("explorer.exe", url) == null)
                    {
                        Process.Start(url);
                    }
                }
            }
            catch
            {
                try
                {
                    if (Process.Start("explorer.exe", url) == null)
                    {
                        Process.Start(url);
                    }
                }
                catch (Exception e)
                {
                    // As the last resort, the exception text is shown to the user, which makes the
                    // failure visible.
                    MessageBox.Show(e.ToString());
                }
            }
        }

        /// <summary>
        /// 打开火狐浏览器
        /// </summary>
        /// <param name="url"></param>
        public static void OpenFireFox(string url)
        {
            try
            {
                // An IntPtr.Size of 4 means a 32-bit process, which reads the Firefox key at its
                // native path; a 64-bit process checks the WOW6432Node path. Either way
                // firefox.exe is tried first. A null launch falls back to OpenIe when the key
                // exists and to OpenDefaultBrowserUrl when it does not.
                string registryfilepath = @"SOFTWARE\Wow6432Node\Mozilla\Mozilla Firefox";
                if (IntPtr.Size == 4)
                    registryfilepath = @"SOFTWARE\Mozilla\Mozilla Firefox";

                //判断本机是否安装有火狐浏览器，若未安装则跳转至默认浏览器
                if (Registry.LocalMachine.OpenSubKey(registryfilepath) != null)
                {
                    //打开火狐浏览器
                    if (Process.Start("firefox.exe", url) == null)
                        OpenIe(url);
                }
                else
                {
                    if (Process.Start("firefox.exe", url) == null)
                        OpenDefaultBrowserUrl(url);
                }
            }
            catch
            {
                OpenDefaultBrowserUrl(url);
            }
        }

        /// <summary>
        /// 打开谷歌浏览器
        /// </summary>
        public static bool OpenChrome(string url)
       {
           //的安装路径
           string InsPath = "";

           //打开注册表
           // 64bit on 32bit
           string key = @"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\chrome.exe";
           // This uses the same four-location App Paths search as OpenIe, accepting only values
           // that end with chrome.exe.
           RegistryKey regkey = Registry.LocalMachine.OpenSubKey(key);

           // 64bit on 64bit
           if (regkey != null && regkey.GetValue("").ToString().ToLower().EndsWith("chrome.exe"))
           {
               InsPath = regkey.GetValue("").ToString();
           }
           else
           {
               key = @"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\App Paths\chrome.exe";
               regkey = Registry.LocalMachine.OpenSubKey(key);
               if (regkey != null && regkey.GetValue("").ToString().ToLower().EndsWith("chrome.exe"))
               {
                   InsPath = regkey.GetValue("").ToString();
               }
               else
               {
                   key = @"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\chrome.exe";
                   regkey = Registry.CurrentUser.OpenSubKey(key);
                   if (regkey != null && regkey.GetValue("").ToString().ToLower().EndsWith("chrome.exe"))
                   {
                       InsPath = regkey.GetValue("").ToString();
                   }
                   else
                   {
                       key = @"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\App Paths\chrome.exe";
                       regkey = Registry.CurrentUser.OpenSubKey(key);
                       if (regkey != null && regkey.GetValue("").ToString().ToLower().EndsWith("chrome.exe"))
                       {
                           InsPath = regkey.GetValue("").ToString();
                       }
                   }
               }
           }

           // If no registry path exists on disk, the standard 32-bit Program Files location is
           // tried next, then the bare name chrome.exe.
           if (InsPath.Length <= 0 || !File.Exists(InsPath))
           {
               InsPath = "C:\\Program Files (x86)\\Google\\Chrome\\Application\\chrome.exe";
               if (!File.Exists(InsPath))
               {
                   InsPath = "chrome.exe";
               }
           }

           try
           {
               // chrome.exe is started first by its bare name, and the resolved path is used only
               // if that returns null; a false return sends OpenBrowserUrl on to OpenIe.
               Process myProcess = Process.Start("chrome.exe", url);
               if (myProcess == null && InsPath.Length > 0)
               {
                   myProcess = Process.Start(InsPath, url);
               }

               if (myProcess == null)
               {
                   return false;
               }
               else
               {
                   return true;
               }
           }
           catch
           {
               // After an exception only the resolved path is retried; a second exception is
               // swallowed and reported as false, so the launch steps never throw out of
               // OpenChrome.
               try
               {
                   Process myProcess = Process.Start(InsPath, url);
                   if (myProcess == null)
                   {
                       return false;
                   }
                   return true;
               }
               catch
               {
               }
               return false;
           }
           
       }
    }
}
