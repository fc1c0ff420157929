using System.Drawing;
using System.Windows.Forms;

namespace BattlefieldCleaner
{
	public partial class Form1
	{
		private void InitializeComponent()
		{
			lblUser = new Label { Bounds = new Rectangle(8, 8, 464, 16), Text = "User:" };
			tabMain = new TabControl { Bounds = new Rectangle(8, 28, 464, 336) };
			status = new StatusBar();

			tabGraphics = new TabPage("Graphics");
			txtResults = new RichTextBox { Bounds = new Rectangle(8, 8, 440, 256) };
			btnCleanse = new Button { Bounds = new Rectangle(8, 272, 100, 24), Text = "Cleanse" };
			btnExit = new Button { Bounds = new Rectangle(348, 272, 100, 24), Text = "Exit" };
			tabGraphics.Controls.AddRange(new Control[] { txtResults, btnCleanse, btnExit });

			tabLogo = new TabPage("Logo Cache");
			txtLogoResults = new RichTextBox { Bounds = new Rectangle(8, 8, 440, 256) };
			btnCleanLogo = new Button { Bounds = new Rectangle(8, 272, 120, 24), Text = "Clean Logo Cache" };
			btnExit1 = new Button { Bounds = new Rectangle(348, 272, 100, 24), Text = "Exit" };
			tabLogo.Controls.AddRange(new Control[] { txtLogoResults, btnCleanLogo, btnExit1 });

			tabGeneral = new TabPage("Server History");
			lblHistory = new Label { Bounds = new Rectangle(8, 8, 440, 16), Text = "Remove the servers a profile has played on." };
			lblProfHistory = new Label { Bounds = new Rectangle(8, 35, 60, 16), Text = "Profile:" };
			cmbHistory = new ComboBox { Bounds = new Rectangle(72, 32, 160, 21), DropDownStyle = ComboBoxStyle.DropDownList };
			txtHistory = new RichTextBox { Bounds = new Rectangle(8, 60, 440, 204) };
			btnView = new Button { Bounds = new Rectangle(8, 272, 80, 24), Text = "View" };
			btnUpdateProf = new Button { Bounds = new Rectangle(96, 272, 100, 24), Text = "Update Profile" };
			btnCleanHistory = new Button { Bounds = new Rectangle(204, 272, 100, 24), Text = "Clean History" };
			btnExit3 = new Button { Bounds = new Rectangle(348, 272, 100, 24), Text = "Exit" };
			tabGeneral.Controls.AddRange(new Control[] { lblHistory, lblProfHistory, cmbHistory, txtHistory, btnView, btnUpdateProf, btnCleanHistory, btnExit3 });

			tabAccount = new TabPage("Account");
			lblSrcProf = new Label { Bounds = new Rectangle(8, 11, 110, 16), Text = "Source Profile:" };
			cmbSrcProf = new ComboBox { Bounds = new Rectangle(120, 8, 160, 21) };
			lblDestProf = new Label { Bounds = new Rectangle(8, 39, 110, 16), Text = "Destination Profile:" };
			cmbDestProf = new ComboBox { Bounds = new Rectangle(120, 36, 160, 21) };
			label1 = new Label { Bounds = new Rectangle(8, 66, 440, 16), Text = "Results:" };
			txtAccount = new RichTextBox { Bounds = new Rectangle(8, 86, 440, 178) };
			btnExit2 = new Button { Bounds = new Rectangle(348, 272, 100, 24), Text = "Exit" };
			tabAccount.Controls.AddRange(new Control[] { lblSrcProf, cmbSrcProf, lblDestProf, cmbDestProf, label1, txtAccount, btnExit2 });

			tabFav = new TabPage("Favorites");
			lblProfile = new Label { Bounds = new Rectangle(8, 11, 60, 16), Text = "Profile:" };
			cmbProfiles = new ComboBox { Bounds = new Rectangle(72, 8, 160, 21), DropDownStyle = ComboBoxStyle.DropDownList };
			dataSet1 = new System.Data.DataSet();
			dataServ = new System.Data.DataTable("dataServ");
			colName = new System.Data.DataColumn("Server Name");
			colIP = new System.Data.DataColumn("I.P.");
			colPort = new System.Data.DataColumn("Port");
			dataServ.Columns.AddRange(new System.Data.DataColumn[] { colName, colIP, colPort });
			dataSet1.Tables.Add(dataServ);
			tblFavs = new DataGrid { Bounds = new Rectangle(8, 36, 440, 228), DataSource = dataServ };
			btnApplyChanges = new Button { Bounds = new Rectangle(8, 272, 100, 24), Text = "Apply Changes" };
			btnResetFavs = new Button { Bounds = new Rectangle(116, 272, 100, 24), Text = "Reset" };
			tabFav.Controls.AddRange(new Control[] { lblProfile, cmbProfiles, tblFavs, btnApplyChanges, btnResetFavs });

			tabMovies = new TabPage("Movies");
			label2 = new Label { Bounds = new Rectangle(8, 8, 440, 16), Text = "1. Find the game's install folder." };
			label3 = new Label { Bounds = new Rectangle(8, 28, 440, 16), Text = "2. Disable the intro movies." };
			lblMovies = new Label { Bounds = new Rectangle(8, 52, 440, 16), Text = "Results:" };
			txtMovies = new RichTextBox { Bounds = new Rectangle(8, 72, 440, 192) };
			btnFindFolder = new Button { Bounds = new Rectangle(8, 272, 100, 24), Text = "Find Folder" };
			btnRenameMovies = new Button { Bounds = new Rectangle(116, 272, 100, 24), Text = "Disable Movies" };
			btnExit4 = new Button { Bounds = new Rectangle(348, 272, 100, 24), Text = "Exit" };
			tabMovies.Controls.AddRange(new Control[] { label2, label3, lblMovies, txtMovies, btnFindFolder, btnRenameMovies, btnExit4 });

			tabMain.TabPages.AddRange(new TabPage[] { tabGraphics, tabLogo, tabGeneral, tabAccount, tabFav, tabMovies });

			btnExit.Click += btnExit_Click;
			btnExit1.Click += btnExit_Click;
			btnExit2.Click += btnExit_Click;
			btnExit3.Click += btnExit_Click;
			btnExit4.Click += btnExit_Click;
			btnCleanLogo.Click += btnCleanLogo_Click;
			btnApplyChanges.Click += btnApplyChanges_Click;
			btnCleanHistory.Click += btnCleanHistory_Click;
			btnFindFolder.Click += btnFindFolder_Click;
			btnRenameMovies.Click += btnRenameMovies_Click;
			cmbProfiles.SelectedIndexChanged += cmbProfiles_SelectedIndexChanged;
			Load += Form1_Load;

			ClientSize = new Size(480, 392);
			Controls.AddRange(new Control[] { lblUser, tabMain, status });
			Text = "Cleaner";
		}
	}
}
