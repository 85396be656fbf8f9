/*
 * Works out where a provider's input files come from and hands them out as paths or read-only
 * streams. The source is one of three: cached proto files in the provider's temp folder, a
 * Subversion working copy in that same folder, or the local file or directory itself. The
 * constructor fixes that choice. Init prepares the source, and GetFilePaths, GetFileStreams and
 * GetFileVersion then follow the same order: proto files first, then Subversion, then the local
 * path. Subversion work runs svn.exe from the configured folder as a child process.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace TwoWireTools
{
  public class FileProvider
  {
    private String providerLabel_;
    private bool useSvn_;
    private String pathSvn_;
    private String pathFile_;
    private List<String> pathProtoFiles_;
    private bool isFile_ = false;
    private bool useProtoFiles_ = false;
    /// <summary>
    /// Working folder for this provider, made from the configured temp path and the label; it holds
    /// both the proto files and the Subversion working copy.
    /// </summary>
    private String pathProviderTemp_;

    // Constructor

    public FileProvider ( String providerLabel, ConfigHelper config, String pathFile, bool isFile, bool useProtoFiles = false, List<String> pathProtoFiles = null )
      :this(providerLabel, config, pathFile, isFile, Convert.ToBoolean(config["UseSvn"]), useProtoFiles, pathProtoFiles)
    {
    }

    // Constructor

    public FileProvider(String providerLabel, ConfigHelper config, String pathFile, bool isFile, bool useSvn, bool useProtoFiles = false, List<String> pathProtoFiles = null)
    {
      providerLabel_ = providerLabel;
      useSvn_ = useSvn;
      pathSvn_ = config["PathSvn"];
      pathFile_ = pathFile;
      pathProtoFiles_ = pathProtoFiles;
      isFile_ = isFile;
      pathProviderTemp_ = Path.Combine(config["PathTemp"], providerLabel);

      useProtoFiles_ = useProtoFiles;

      // Stays at DateTime.MinValue when the provider file is absent, so any proto file that exists
      // then counts as newer.
      DateTime lastWriteTimeProvider = new DateTime();

      if (File.Exists(pathFile_))
      {
        lastWriteTimeProvider = File.GetLastWriteTime(pathFile_);
      }

      // Proto files are used only if every listed file exists in the temp folder and is strictly
      // newer than the provider file. A requested false is never turned to true, and an empty list
      // keeps the requested value. Example: a provider written at 10:00 and a proto written at
      // 09:59 give false.
      if (pathProtoFiles_ != null)
      {
        foreach (String tFile in pathProtoFiles_)
        {
          if (!File.Exists(Path.Combine(pathProviderTemp_, tFile)))
          {
            useProtoFiles_ = false;
            break;
          }

          DateTime lastWriteTimeProto = File.GetLastWriteTime(Path.Combine(pathProviderTemp_, tFile));

          if (lastWriteTimeProvider >= lastWriteTimeProto)
          {
            useProtoFiles_ = false;
            break;
          }
        }
      }
      else
      {
        useProtoFiles_ = false;
      }
    }

    public bool IsProtoFile()
    {
      return useProtoFiles_;
    }

    public List<String> GetFilePaths()
    {
      List<String> retList = new List<String>();

      if (useProtoFiles_)
      {
        foreach (String tFile in pathProtoFiles_)
        {
          retList.Add(Path.Combine(pathProviderTemp_, Path.GetFileName(tFile)));
        }
      }
      else if (useSvn_)
      {
        if (isFile_)
        {
          // A single file is checked out through its parent folder, so it lands directly in the
          // temp folder under its own name.
          retList.Add(pathProviderTemp_ + "\\" + Path.GetFileName(pathFile_));
        }
        else
        {
          retList.Add(pathProviderTemp_);
        }
      }
      else
      {
        retList.Add(pathFile_);
      }

      return retList;
    }

    public String GetTempPath()
    {
      return pathProviderTemp_ + "\\";
    }

    /// <summary>
    /// Opens each path from GetFilePaths for reading; the caller owns the streams, and the List
    /// Dispose extension in FileProviderExtensions disposes and clears them.
    /// </summary>
    public List<FileStream> GetFileStreams()
    {
      List<FileStream> retList = new List<FileStream>();

      foreach (String tFile in GetFilePaths())
      {
        retList.Add(File.Open(tFile, FileMode.Open, FileAccess.Read));
      }

      return retList;
    }

    /// <summary>
    /// Returns true when the chosen source is ready: proto files need no preparation, Subversion
    /// needs a successful checkout or update, and a local path must exist as a file or a directory,
    /// as isFile says.
    /// </summary>
    public bool Init()
    {
      if (useProtoFiles_)
      {
        return true;
      }
      else if (useSvn_)
      {
        return SvnCheckout();
      }
      else if (isFile_)
      {
        if (!File.Exists(pathFile_))
        {
          LogHelper.log.Error("File " + pathFile_ + " is missing");
          return false;
        }

        return true;
      }

      if (!Directory.Exists(pathFile_))
      {
        LogHelper.log.Error("Directory " + pathFile_ + " is missing");
        return false;
      }

      return true;
    }

    /// <summary>
    /// Only the Subversion source yields a revision; proto and local sources report 0, as does a
    /// failed lookup.
    /// </summary>
    public UInt32 GetFileVersion()
    {
      if (useProtoFiles_)
      {
        return 0;
      }
      else if (useSvn_)
      {
        return GetSvnRevision();
      }

      return 0;
    }

    private bool SvnCheckout()
    {
      if (File.Exists(pathSvn_ + "\\svn.exe"))
      {
        String cmd;
        String fileName = Path.GetFileName(pathFile_);

        if (isFile_)
        {
          // Strips the trailing "/name" to get the repository folder, e.g. "repo/dir/a.txt"
          // becomes "repo/dir".
          String folderPath = pathFile_.Replace("/" + fileName, "");

          // An existing temp folder is taken to be a working copy and updated; otherwise the
          // folder is created and a fresh checkout goes into it.
          if (Directory.Exists(pathProviderTemp_))
          {
            LogHelper.log.Info("Updating " + fileName + ":");
            cmd = "update \"" + pathProviderTemp_ + "\\" + Path.GetFileName(pathFile_) + "\"";
          }
          else
          {
            LogHelper.log.Info("Checking out " + fileName + ":");
            Directory.CreateDirectory(pathProviderTemp_);
            cmd = "checkout \"" + folderPath + "\" \"" + pathProviderTemp_ + "\"";
          }
        }
        else
        {
          if (Directory.Exists(pathProviderTemp_))
          {
            LogHelper.log.Info("Updating " + fileName + ":");
            cmd = "update \"" + pathProviderTemp_ + "\"";
          }
          else
          {
            LogHelper.log.Info("Checking out " + fileName + ":");
            Directory.CreateDirectory(pathProviderTemp_);
            cmd = "checkout \"" + pathFile_ + "\" \"" + pathProviderTemp_ + "\"";
          }
        }

        // PATH for the child process is set to the Subversion folder alone. Stdout is drained
        // asynchronously while stderr is read to the end, so neither pipe fills and stalls svn.
        using var proc = new Process
        {
          StartInfo =
          {
            EnvironmentVariables = {["PATH"] = pathSvn_},
            FileName = pathSvn_ + "\\svn.exe",
            Arguments = cmd,
            UseShellExecute = false,
            RedirectStandardOutput = true,
            RedirectStandardError = true
          }
        };

        proc.Start();
        proc.BeginOutputReadLine();

        String errorMessage = proc.StandardError.ReadToEnd();

        proc.WaitForExit();

        // A positive exit code counts as failure and logs the captured stderr.
        if (proc.ExitCode > 0)
        {
          LogHelper.log.Error("  Checkout / update failed: " + errorMessage);
          return false;
        }
        else
        {
          LogHelper.log.Info("  Checkout / update successful");
        }

        return true;
      }

      LogHelper.log.Error("File " + pathSvn_ + "\\svn.exe is missing");
      return false;
    }

    private UInt32 GetSvnRevision()
    {
      // Reads the "Last Changed Rev" line of svn info on the repository path, e.g. "Last Changed
      // Rev: 1234" gives 1234. A failed command or no match gives 0, and a number above
      // UInt32.MaxValue makes Convert.ToUInt32 throw.
      var regex = new System.Text.RegularExpressions.Regex("Last Changed Rev: ([0-9]+)");
      String fileName = Path.GetFileName(pathFile_);

      LogHelper.log.Info("Getting svn revision of " + fileName + ":");

      String cmd = "info \"" + pathFile_ + "\"";

      using var proc = new Process
      {
        StartInfo =
        {
          EnvironmentVariables = {["PATH"] = pathSvn_},
          FileName = pathSvn_ + "\\svn.exe",
          Arguments = cmd,
          UseShellExecute = false,
          RedirectStandardOutput = true,
          RedirectStandardError = true
        }
      };

      proc.Start();
      String resultMessage = proc.StandardOutput.ReadToEnd();
      proc.WaitForExit();

      if (proc.ExitCode > 0)
      {
        LogHelper.log.Error("Failed to get svn revision of " + fileName);
        return 0;
      }

      System.Text.RegularExpressions.Match match = regex.Match(resultMessage);

      if (match.Success == true)
      {
        UInt32 u32Rev = Convert.ToUInt32(match.Groups[1].Value);

        LogHelper.log.Info("  Revision: " + u32Rev);
        return u32Rev;
      }

      LogHelper.log.Error("  Revision: 0");
      return 0;
    }

    public String GetFileName()
    {
      return Path.GetFileName(pathFile_);
    }
  }
}
