/*
 * Lists the game's player profiles from the Documents folder and edits each profile's General.con
 * file. Favourite servers are loaded into a grid with their ports remapped, and are written back
 * with the ports mapped in reverse; server history entries can also be stripped. Each rewrite
 * copies the file line by line into a sibling file named with "bak" appended, then deletes the
 * original and moves the copy into its place. Other buttons empty the logo cache folder and rename
 * a Movies folder under an install folder the user picks. The profile handlers rely on pDir,
 * profiles and dirList, which Form1_Load sets.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using Microsoft.Win32;
using System.IO;

namespace BattlefieldCleaner
{
	/// <summary>
	/// Summary description for Form1.
	/// </summary>
	public partial class Form1 : System.Windows.Forms.Form
	{
		#region Private
		private System.Windows.Forms.Label lblUser;
		private string user;
		/// <summary>
		/// Each handler reassigns this before use: the profile handlers point it at the Profiles
		/// folder, while the logo handler points it at LogoCache.
		/// </summary>
		private static string sDir;
		private static string pDir;
		/// <summary>
		/// profiles[i] is the General.con path inside dirList[i], and index i matches item i of
		/// both profile combo boxes.
		/// </summary>
		private static string [] profiles;
		private string[] dirList;
		private string[] fileList;
		private string dir;
		private string bf2Dir;
		/// <summary>
		/// Set by btnFindFolder_Click together with bf2Dir, and read by btnRenameMovies_Click to
		/// decide whether a folder has been verified.
		/// </summary>
		private static bool found = false;
		private static string sFile;
		/// <summary>
		/// Shared by the profile handlers; each run opens a new stream into these fields.
		/// </summary>
		private FileStream inFile;
		private StreamReader reader;
		private static bool FAV = false;
		/// <summary>
		/// Reset to zero at the start of each logo clean, so the reported count covers only that
		/// run.
		/// </summary>
		private static int delCtr = 0;
		#endregion
		private System.Windows.Forms.Button btnExit;
		private System.Windows.Forms.Button btnCleanse;
		private System.Windows.Forms.RichTextBox txtResults;
		private System.Windows.Forms.TabControl tabMain;
		private System.Windows.Forms.TabPage tabGraphics;
		private System.Windows.Forms.TabPage tabLogo;
		private System.Windows.Forms.TabPage tabGeneral;
		private System.Windows.Forms.TabPage tabAccount;
		private System.Windows.Forms.TabPage tabFav;
		private System.Windows.Forms.Button btnExit1;
		private System.Windows.Forms.Button btnCleanLogo;
		private System.Windows.Forms.RichTextBox txtLogoResults;
		private System.Data.DataSet dataSet1;
		private System.Data.DataTable dataServ;
		private System.Windows.Forms.StatusBar status;
		private System.Windows.Forms.Label lblProfile;
		private System.Windows.Forms.ComboBox cmbProfiles;
		private System.Data.DataColumn colName;
		private System.Data.DataColumn colIP;
		private System.Data.DataColumn colPort;
		private System.Windows.Forms.DataGrid tblFavs;
		private System.Windows.Forms.Button btnApplyChanges;
		private System.Windows.Forms.Button btnResetFavs;
		private System.Windows.Forms.Label lblSrcProf;
		private System.Windows.Forms.ComboBox cmbSrcProf;
		private System.Windows.Forms.Label lblDestProf;
		private System.Windows.Forms.ComboBox cmbDestProf;
		private System.Windows.Forms.Button btnExit2;
		private System.Windows.Forms.RichTextBox txtAccount;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TabPage tabMovies;
		private System.Windows.Forms.Label lblHistory;
		private System.Windows.Forms.Label lblProfHistory;
		private System.Windows.Forms.ComboBox cmbHistory;
		private System.Windows.Forms.Button btnUpdateProf;
		private System.Windows.Forms.Button btnCleanHistory;
		private System.Windows.Forms.Button btnExit3;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Button btnExit4;
		private System.Windows.Forms.Button btnRenameMovies;
		private System.Windows.Forms.Button btnFindFolder;
		private System.Windows.Forms.RichTextBox txtMovies;
		private System.Windows.Forms.Label lblMovies;
		private System.Windows.Forms.Button btnView;
		private System.Windows.Forms.RichTextBox txtHistory;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public Form1()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		/// <summary>
		/// Lists the profile folders under the Documents folder's "Battlefield 2\Profiles" in both
		/// profile lists, with dirList and profiles in the same order as the lists' items.
		/// </summary>
		private void Form1_Load(object sender, System.EventArgs e)
		{
			pDir = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Battlefield 2";
			sDir = pDir + "\\Profiles"; //Locating profiles directory
			if (Directory.Exists(sDir))
			{
				dirList = Directory.GetDirectories(sDir);
				profiles = new string[dirList.Length];
				for (int i=0; i<dirList.Length; i++)
				{
					profiles[i] = dirList[i]+"\\General.con";
					cmbProfiles.Items.Add(Path.GetFileName(dirList[i]));
					cmbHistory.Items.Add(Path.GetFileName(dirList[i]));
				}
			}
		}

		private void btnExit_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void cmbProfiles_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			string port;
			DataRow r = null;
			string [] line = null; 
			string info = null;
			int prof;
			char [] delimit = {'"'};
			// The grid is emptied first, so a profile that fails the checks below leaves the grid
			// empty instead of showing the previous profile's servers.
			dataServ.Clear();
			sDir = pDir + "\\Profiles"; //Locating profiles directory
			prof = cmbProfiles.SelectedIndex;
			// Profile folders whose path contains "Default" are never loaded.
			if (Directory.Exists(sDir) && File.Exists(profiles[prof]) && dirList[prof].IndexOf("Default") <0)
			{
				sFile = profiles[prof];
				try
				{
					inFile = new FileStream(sFile, FileMode.Open, FileAccess.Read);
					reader = new StreamReader(inFile);
					while(true)
					{
						info = reader.ReadLine();
						if (info != null)
						{
							// Matches only when the text starts after the first character, for
							// example in a line beginning "GeneralSettings.addFavouriteServer".
							if (info.IndexOf("addFavouriteServer") > 0)
							{
								r = dataServ.NewRow();
								line = info.Split(delimit);
								port = line[2].Trim(); //get port and modify
								// Each Replace works on substrings, so a port of "29900" becomes
								// "16567" here; btnApplyChanges_Click maps these values back
								// before writing.
								port = port.Replace("29900", "16567");
								port = port.Replace("29901", "16568");
								port = port.Replace("29902", "16569");
								port = port.Replace("16865", "16767");
								port = port.Replace("29903", "16768");
								port = port.Replace("29904", "16769");
								port = port.Replace("29905", "16770");
								// Column 0 gets the server name, column 1 the address and column 2
								// the remapped port.
								r[0] = line[3].Trim();
								r[1] = line[1].Trim();
								r[2] = port;
								dataServ.Rows.Add(r);
							}
						}
						else {break;}
					}
					inFile.Close();
					reader.Close();
				}
				catch(FileNotFoundException)
				{
					MessageBox.Show("File Not Found: ", sFile);
				}
				finally
				{
					// After an error the profile is still open; closing it again after a normal
					// run does nothing.
					if (inFile != null)
					{
						inFile.Close();
					}
				}
			}
		}

		private void btnApplyChanges_Click(object sender, System.EventArgs e)
		{
			string port1;
			StreamWriter writer = null;
			int i;
			int prof;
			DataRow r = null;
			FileStream outFile = null;
			string info = null;
			sDir = pDir + "\\Profiles"; //Locating profiles directory
			prof = cmbProfiles.SelectedIndex;
			// Uses the same checks as loading, and also requires a selected profile.
			if (prof!= -1 && Directory.Exists(sDir) && File.Exists(profiles[prof]) && dirList[prof].IndexOf("Default") < 0)
			{
				sFile = profiles[prof];
				status.Text = "Applying Changes To Favorites";
				
				try
				{
					inFile = new FileStream(sFile, FileMode.Open, FileAccess.Read);
					// The rewritten file is built under a temporary name next to the profile. It
					// replaces the profile only after the whole input has been read.
					outFile = new FileStream(sFile+"bak", FileMode.Create, FileAccess.Write);
					writer = new StreamWriter(outFile);
					reader = new StreamReader(inFile);
					while(true)
					{
						info = reader.ReadLine();
						if (info != null)
						{
							// The whole grid is written right after the server filter line, so if
							// no such line exists, no favourites are written at all.
							if (info.IndexOf("setServerFilter") > 0)
							{
								writer.WriteLine(info);
								for (i = 0; i<dataServ.Rows.Count; i++)
								{
									r = dataServ.Rows[i];
									port1 = r["Port"].ToString().Trim(); //get port and modify
									// This reverses the load mapping, so a grid port of "16567" is
									// written as "29900".
									port1 = port1.Replace("16567", "29900");
									port1 = port1.Replace("16568", "29901");
									port1 = port1.Replace("16569", "29902");
									port1 = port1.Replace("16767", "16865");
									port1 = port1.Replace("16768", "29903");
									port1 = port1.Replace("16769", "29904");
									port1 = port1.Replace("16770", "29905");
									writer.WriteLine("GeneralSettings.addFavouriteServer \""+r["I.P."].ToString()+"\" "+port1+" \""+r["Server Name"].ToString()+"\"");
								}
							}
							else if (info.IndexOf("addFavouriteServer") > 0) 
							{

							}
							else
							{
								writer.WriteLine(info);
							}
							writer.Flush();
							
						}
						else {break;}
					}
					reader.Close();
					inFile.Close();
					writer.Close();
					outFile.Close();
					// All four streams are closed first, so neither file is still held open when
					// the original is deleted and the copy is renamed over it.
					File.Delete(sFile);
					File.Move(sFile+"bak", sFile);
				}
				catch(FileNotFoundException)
				{
					MessageBox.Show("File Not Found: ", sFile);
				}
				catch(Exception e1)
				{
					MessageBox.Show("Error: "+e1);
				}
				finally
				{
					// After an error the profile and its backup are still open; closing them again
					// after a normal run does nothing.
					if (inFile != null)
					{
						inFile.Close();
					}
					if (outFile != null)
					{
						outFile.Close();
					}
				}
				status.Text = "Battlefield 2 Cleaner v2.0 By Ralvivia";
			}
		}

		private void btnCleanHistory_Click(object sender, System.EventArgs e)
		{
			string info;
			int prof;
			StreamWriter writer = null;
			FileStream outFile = null;
			char [] delimit = {'"'};
			sDir = pDir + "\\Profiles"; //Locating profiles directory
			prof = cmbHistory.SelectedIndex;
			string [] line = null;
			// profiles[prof] is dirList[prof] plus the file name, so this excludes the same
			// "Default" folders as the other handlers.
			if (prof != -1 && Directory.Exists(sDir) && File.Exists(profiles[prof]) && profiles[prof].IndexOf("Default") < 0)
			{
				sFile = profiles[prof];
				status.Text = "Cleaning Server History";
				txtHistory.Text = "";

				try
				{
					inFile = new FileStream(sFile, FileMode.Open, FileAccess.Read);
					outFile = new FileStream(sFile+"bak", FileMode.Create, FileAccess.Write);
					writer = new StreamWriter(outFile);
					reader = new StreamReader(inFile);
					while(true)
					{
						info = reader.ReadLine();
						if (info != null)
						{
							// History lines are left out of the copy. The fourth quote-delimited
							// part of each one is listed as removed.
							if (info.IndexOf("addServerHistory") > 0)
							{
							    line = info.Split(delimit);
							    txtHistory.Text = txtHistory.Text + "Removed: " + line[3]+"\n";
							}
							else
							{
								writer.WriteLine(info);
							}
							writer.Flush();
							
						}
						else {break;}
					}
					reader.Close();
					inFile.Close();
					writer.Close();
				    outFile.Close();
					File.Delete(sFile);
					File.Move(sFile+"bak", sFile);
				}
				catch(FileNotFoundException)
				{
					MessageBox.Show("File Not Found: ", sFile);
				}
				catch (Exception)
				{
					MessageBox.Show("Error");
				}
				finally
				{
					// After an error the profile and its backup are still open; closing them again
					// after a normal run does nothing.
					if (inFile != null)
					{
						inFile.Close();
					}
					if (outFile != null)
					{
						outFile.Close();
					}
				}
				status.Text = "Battlefield 2 Cleaner v2.0 By Ralvivia";
			}
		}

		private void btnCleanLogo_Click(object sender, System.EventArgs e)
		{
			sDir = pDir + "\\LogoCache"; //Locating logo cache directory
			// Every subfolder of the logo cache is counted as one deleted file in the report.
			string [] dirList = Directory.GetDirectories(sDir);
			txtLogoResults.Text = txtLogoResults.Text+"Files Found:  \n\n";
			status.Text = "Cleaning Logo Cache";
			delCtr = 0;
			for (int i=0; i<dirList.Length; i++)
			{
				// The recursive delete removes each subfolder together with everything inside it.
				Directory.Delete(dirList[i], true);
				delCtr = delCtr+1;
				// The text after the last backslash is the folder's own name.
				txtLogoResults.Text = txtLogoResults.Text +"Deleted:  "+dirList[i].Substring(dirList[i].LastIndexOf("\\")+1)+"\n";
			}
			txtLogoResults.Text = txtLogoResults.Text +"\n\n"+delCtr+" Files Deleted";
			status.Text = "Battlefield 2 Cleaner v2.0 By Ralvivia";
			// The button stays disabled after one clean; only this handler's code is shown
			// changing it.
			btnCleanLogo.Enabled = false;
		}

		private void btnFindFolder_Click(object sender, System.EventArgs e)
		{
			FolderBrowserDialog folderDlg = new FolderBrowserDialog();
			DialogResult sel = folderDlg.ShowDialog();
			if (sel == DialogResult.OK)
			{
				// Look for folders in the selected directory. A folder chosen before no longer counts.
				found = false;
				bf2Dir = null;
				// Only the immediate subfolders of the chosen folder are searched.
				string [] dirList = Directory.GetDirectories(folderDlg.SelectedPath);
				for (int i=0; i < dirList.Length; i++)
				{
					// The first subfolder whose path contains "mods" is taken as the install
					// folder. For example, C:\Game\mods becomes bf2Dir, and
					// C:\Game\mods\bf2\Movies is the folder renamed later.
					if (dirList[i].IndexOf("mods") > 0)
					{
						bf2Dir = dirList[i];
						found = true;
						// Setting i to the last index ends the loop after the current pass, so the
						// first match is kept.
						i=dirList.Length-1;
					}
				}
				if (found == true)
				{
					txtMovies.Text = "Verified Battlefield 2 Directory";
				}
				else
				{
					txtMovies.Text = "Could Not Verify Battlefield 2 Directory";
				}
			}
		}

		private void btnRenameMovies_Click(object sender, System.EventArgs e)
		{
			DirectoryInfo dInfo = null;
			// Renaming Movies to bakMovies disables it; once renamed, the folder no longer exists,
			// and a second click reports it as already disabled.
			if (found == true && Directory.Exists(bf2Dir+"\\bf2\\Movies"))
			{
				dInfo = new DirectoryInfo(bf2Dir+"\\bf2\\Movies");
				txtMovies.Text = txtMovies.Text + "\nDisabling Movies";
				dInfo.MoveTo(bf2Dir+"\\bf2\\bakMovies");
				txtMovies.Text = txtMovies.Text + "\nSuccessfully Disabled Movies";
			}
			else if (bf2Dir == null)
			{
				txtMovies.Text = txtMovies.Text + "\nPlease Find BF2 Directory First";
			}
			else if (!Directory.Exists(bf2Dir+"\\bf2\\Movies"))
			{
				txtMovies.Text = txtMovies.Text + "\nMovies Have Already Been Disabled";
			}
		}
	}
}
