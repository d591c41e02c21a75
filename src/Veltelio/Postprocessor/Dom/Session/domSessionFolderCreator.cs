/*
 * Saves a session into a self-contained folder. Write creates the folder beside the given path,
 * marks it with an icon and desktop.ini, and checks that every existing file can be opened. It
 * then visits the session: the main option file is saved as a ".pmoptz" file there, and cldata and
 * output files are copied in, with each object's File and Id pointing at its copy. m_currentFolder
 * follows cldata folder nesting, a subfolder created on entry and its parent restored on exit. At
 * the end, files and subfolders the session no longer references are deleted.
 */
using System;
using Veltelio.Postprocessor.Dom.Fundamental;
using Veltelio.Postprocessor.Dom.Optfile;

namespace Veltelio.Postprocessor.Dom.Session
{
    internal class domSessionFolderCreator : domSessionVisitor
    {
        private string m_basePath;

        private string m_baseFolder;

				private bool m_noErrors;

				private string m_currentFolder;

				public domSessionFolderCreator()
				{
				}

				/// <summary>
				/// m_baseFolder is the directory of a_newPath, so a_newPath is a file path inside
				/// the session folder.
				/// </summary>
				public bool Write(domSession a_session, string a_newPath)
				{
					this.m_noErrors = true;
					this.m_basePath = a_newPath;
					this.m_baseFolder = System.IO.Path.GetDirectoryName(this.m_basePath);
					if (!this.CreateSessionFolder())
					{
						return false;
					}
					foreach (IFileInfo file in a_session.Files)
					{
						// Each existing file is opened and closed at once, so a file that cannot
						// be read throws here, before anything is copied or deleted.
						if (file.File != null && System.IO.File.Exists(file.File.FullName))
						{
							using (file.File.OpenRead())
							{
							}
						}
					}
					a_session.Accept(this);
					return this.m_noErrors;
				}

				public override void VisitOutputFileNormal(domOutputFileNormal a_obj)
				{
					this.Visit(a_obj);
				}

				public override void VisitOutputFileDebug(domOutputFileDebug a_obj)
				{
					this.Visit(a_obj);
				}

				/// <summary>
				/// Copies an existing output file into the current folder and points its File and
				/// Id at the copy; a missing file is left as is.
				/// </summary>
				public void Visit(domOutputFileBase a_obj)
				{
					if (a_obj.File.Exists)
					{
						string destination = System.IO.Path.Combine(this.m_currentFolder, a_obj.File.Name);
						domSessionFolderCreator.CopyFile(a_obj.File.FullName, destination);
						a_obj.File = new System.IO.FileInfo(destination);
						a_obj.Id = destination;
						return;
					}
				}

				public override bool VisitCldataFileStart(domCldataFile a_cldata)
				{
					if (a_cldata.File.Exists)
					{
						string destination = System.IO.Path.Combine(this.m_currentFolder, a_cldata.File.Name);
						domSessionFolderCreator.CopyFile(a_cldata.File.FullName, destination);
						a_cldata.File = new System.IO.FileInfo(destination);
						a_cldata.Id = destination;
					}
					return true;
				}

				/// <summary>
				/// Creates the subfolder under the current folder and descends into it;
				/// VisitCldataFolderEnd climbs back with GetDirectoryName, keeping the nesting
				/// balanced.
				/// </summary>
				public override bool VisitCldataFolderStart(domCldataFolder a_folder)
				{
					this.m_currentFolder = System.IO.Directory.CreateDirectory(System.IO.Path.Combine(this.m_currentFolder, a_folder.Name)).FullName;
					return true;
				}

				public override void VisitCldataFolderEnd(domCldataFolder a_folder)
				{
					this.m_currentFolder = System.IO.Path.GetDirectoryName(this.m_currentFolder);
				}

				/// <summary>
				/// Runs the cleanup only after every file has been copied and re-pointed, so the
				/// references it checks are the new paths.
				/// </summary>
				public override void VisitSessionEnd(domSession a_session)
				{
					this.CheckSessionFolder(a_session);
				}

				public override bool VisitSessionStart(domSession a_session)
				{
					// An option file flagged IsNone is not written. Otherwise it is stamped with
					// the application version and saved as its Name plus ".pmoptz" in the base
					// folder.
					if (!a_session.OptfileMain.IsNone)
					{
						a_session.OptfileMain.FileCreatorVersion = domApplicationVersion.Version;
						a_session.OptfileMain.Save(System.IO.Path.Combine(this.m_baseFolder, a_session.OptfileMain.Name + ".pmoptz"));
					}
					return true;
				}

				private bool CreateSessionFolder()
				{
					string path = System.IO.Path.GetDirectoryName(this.m_basePath);
					if (!System.IO.Directory.Exists(path))
					{
						System.IO.Directory.CreateDirectory(path);
					}
					if (System.IO.Directory.Exists(path))
					{
						// Giving the folder the System attribute makes the Windows shell read its
						// desktop.ini, which names pmp_folder.ico as the folder icon and sets a
						// tooltip.
						new System.IO.DirectoryInfo(path)
						{
							Attributes = System.IO.FileAttributes.System
						};
						System.IO.FileStream fileStream = System.IO.File.Create(System.IO.Path.Combine(path, "pmp_folder.ico"));
						Postprocessor.Dom.Session.Properties.Resources.pmp_folder.Save(fileStream);
						fileStream.Close();

						System.IO.File.WriteAllText(System.IO.Path.Combine(path, "desktop.ini"), "[.ShellClassInfo]\r\nIconFile=pmp_folder.ico\r\nIconIndex=0\r\n" + string.Format("InfoTip={0} {1} session folder", "Autodesk", "Manufacturing Post Processor Utility"));
					}
					else
					{
						return false;
					}
					// Copying starts at the session folder root.
					this.m_currentFolder = this.m_baseFolder;
					return true;
				}

				/// <summary>
				/// Top-level files are kept when they are the icon or desktop.ini (exact case), the
				/// session or main option file by name, a cldata key matching the lowercased full
				/// path, or an output file of any cldata entry. Subfolders are kept only when a
				/// cldata key equals the folder name.
				/// </summary>
				public bool CheckSessionFolder(domSession a_session)
				{
					System.IO.DirectoryInfo directoryInfo = new System.IO.DirectoryInfo(this.m_baseFolder);
					System.IO.FileInfo[] files = directoryInfo.GetFiles();
					for (int i = 0; i < files.Length; i++)
					{
						System.IO.FileInfo fileInfo = files[i];
						string path = System.IO.Path.Combine(this.m_baseFolder, fileInfo.Name);
						path = path.ToLowerInvariant();
						if (!fileInfo.Name.Equals("pmp_folder.ico") && !fileInfo.Name.Equals("desktop.ini"))
						{
							bool isUnused = true;
							if (a_session.File != null && fileInfo.Name.Equals(a_session.File.Name, System.StringComparison.InvariantCultureIgnoreCase))
							{
								isUnused = false;
							}
							if (a_session.OptfileMain.File != null && fileInfo.Name.Equals(a_session.OptfileMain.File.Name, System.StringComparison.InvariantCultureIgnoreCase))
							{
								isUnused = false;
							}
							foreach (System.Collections.Generic.KeyValuePair<string, domCldataFileObject> entry in a_session.CldataFiles)
							{
								if (entry.Key.Equals(path, System.StringComparison.OrdinalIgnoreCase))
								{
									isUnused = false;
								}
								if (entry.Value.ContainsOutputFile(path))
								{
									isUnused = false;
								}
							}
							if (isUnused)
							{
								fileInfo.Delete();
							}
						}
					}
					System.IO.DirectoryInfo[] directories = directoryInfo.GetDirectories();
					for (int j = 0; j < directories.Length; j++)
					{
						if (!a_session.CldataFiles.ContainsKey(directories[j].Name))
						{
							// Emptying the folder first lets the non-recursive Delete succeed,
							// because that call requires an empty directory.
							this.ClearDirectory(directories[j]);
							directories[j].Delete();
						}
					}
					return true;
				}

				private void ClearDirectory(System.IO.DirectoryInfo a_directory)
				{
					foreach (System.IO.DirectoryInfo subDirectory in a_directory.GetDirectories())
					{
						subDirectory.Delete(true);
					}
					foreach (System.IO.FileInfo file in a_directory.GetFiles())
					{
						file.Delete();
					}
				}

				/// <summary>
				/// Identical paths, ignoring case, are skipped because File.Copy fails when copying
				/// a file onto itself; this happens when a session is saved again into its own
				/// folder. Otherwise an existing destination is overwritten.
				/// </summary>
				public static void CopyFile(string a_sourcePath, string a_destinationPath)
				{
					if (!a_sourcePath.Equals(a_destinationPath, System.StringComparison.InvariantCultureIgnoreCase))
					{
						System.IO.File.Copy(a_sourcePath, a_destinationPath, true);
					}
				}
		}
}
