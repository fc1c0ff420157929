/*
 * Tests that drive a shown Form1 through its real controls and check the files it leaves under the
 * Documents folder. xUnit builds a new FormTests for each test, so the constructor lays out a
 * fresh game folder, logo cache and two profiles before every test. The form's private fields are
 * reached by reflection, and the Select, Click and Choose helpers call Application.DoEvents after
 * each action so that queued window messages run before the test looks at the results. FindFolder
 * answers the folder dialog from a timer, and GridRows reads the favourites through the grid's own
 * binding rather than from the table.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace BattlefieldCleaner.Tests
{
	/// <summary>
	/// Drives a shown Form1 as a user does. The test command gives the process its own HOME,
	/// the Documents folder, and each test lays its sample files there anew.
	/// </summary>
	public class FormTests
	{
		private static readonly string home = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
		private static readonly string bf2 = Path.Combine(home, "Battlefield 2");
		private static readonly string game = Path.Combine(home, "Game");
		private static readonly string logo = Path.Combine(bf2, "LogoCache");
		/// <summary>
		/// Profile 0001's settings file; ApplyChanges and CleanHistory tests rewrite it and then
		/// compare it line by line with sample.
		/// </summary>
		private static readonly string general = Path.Combine(bf2, "Profiles", "0001", "General.con");
		// 0001's General.con: two favourites after the filter, a favourite line with no prefix, two history lines.
		private static readonly string[] sample = {
			"GeneralSettings.setPlayerName \"Tester\"",
			"GeneralSettings.setServerFilter \"\" 0",
			"GeneralSettings.addFavouriteServer \"127.0.0.1\" 29900 \"Alpha\"",
			"GeneralSettings.addFavouriteServer \"127.0.0.2\" 16865 \"Beta\"",
			"addFavouriteServer \"127.0.0.3\" 29902 \"Bare\"",
			"GeneralSettings.addServerHistory \"127.0.0.4\" 29900 \"Gamma\" 0",
			"GeneralSettings.addServerHistory \"127.0.0.5\" 29901 \"Delta\" 0",
			"GeneralSettings.setViewDistance 1" };

		public FormTests()
		{
			// Only bf2 and game are deleted; NoMods is not, but CreateDirectory does nothing for a
			// folder that already exists.
			foreach (string dir in new string[] { bf2, game })
			{
				if (Directory.Exists(dir))
				{
					Directory.Delete(dir, true);
				}
			}
			// Game has mods/bf2/Movies, which FindFolder accepts and Disable Movies renames.
			// NoMods has bf2 but no mods, which FindFolder rejects.
			Directory.CreateDirectory(Path.Combine(game, "mods", "bf2", "Movies"));
			Directory.CreateDirectory(Path.Combine(home, "NoMods", "bf2"));
			// Two subfolders, one nested, and one loose file, so the logo test can tell folders
			// that are removed from a file that is kept.
			Directory.CreateDirectory(Path.Combine(logo, "clan1", "inner"));
			Directory.CreateDirectory(Path.Combine(logo, "clan2"));
			File.WriteAllText(Path.Combine(logo, "keep.dat"), "x");
			Directory.CreateDirectory(Path.Combine(bf2, "Profiles", "Default"));
			File.WriteAllLines(Path.Combine(bf2, "Profiles", "Default", "General.con"), new string[] {
				"GeneralSettings.setServerFilter \"\" 0",
				"GeneralSettings.addFavouriteServer \"127.0.0.9\" 29900 \"Stock\"" });
			Directory.CreateDirectory(Path.GetDirectoryName(general));
			File.WriteAllLines(general, sample);
		}

		private static T Field<T>(Form1 form, string name)
		{
			// GetField returns null for an unknown name, so a misspelt field surfaces as a
			// NullReferenceException from GetValue.
			return (T)typeof(Form1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
		}

		private static Form1 Open()
		{
			Form1 form = new Form1();
			form.Show();
			Application.DoEvents();
			return form;
		}

		private static void Select(Form1 form, string tab)
		{
			Field<TabControl>(form, "tabMain").SelectedTab = Field<TabPage>(form, tab);
			Application.DoEvents();
		}

		private static void Click(Form1 form, string tab, string button)
		{
			Select(form, tab);
			Field<Button>(form, button).PerformClick();
			Application.DoEvents();
		}

		private static void Choose(Form1 form, string tab, string list, string profile)
		{
			Select(form, tab);
			// Setting SelectedItem raises SelectedIndexChanged. For cmbProfiles that runs the
			// handler that refills the favourites grid.
			Field<ComboBox>(form, list).SelectedItem = profile;
			Application.DoEvents();
		}

		/// <summary>
		/// Clicks Find Folder and answers the folder dialog with a folder under HOME.
		/// </summary>
		private static void FindFolder(Form1 form, string folder)
		{
			// The timer is started before the click and polls every 200 ms. While the dialog is
			// open its Tick keeps firing, finds the dialog and answers it.
			Timer timer = new Timer();
			timer.Interval = 200;
			timer.Tick += delegate
			{
				// Any open form other than the test's form is taken to be the dialog. Until one
				// appears, the tick returns and polls again.
				Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != form);
				if (dialog == null)
				{
					return;
				}
				timer.Stop();
				TreeView tree = dialog.Controls.OfType<TreeView>().First();
				// Personal is the Documents folder, which is the home these tests work in. It is
				// expanded and then one of its children, folder, is selected.
				TreeNode personal = tree.Nodes[0].Nodes.Cast<TreeNode>().First(n => n.Text == "Personal");
				personal.Expand();
				tree.SelectedNode = personal.Nodes.Cast<TreeNode>().First(n => n.Text == folder);
				dialog.Controls.OfType<Button>().First(b => b.Text == "OK").PerformClick();
			};
			timer.Start();
			Click(form, "tabMovies", "btnFindFolder");
			timer.Dispose();
		}

		/// <summary>
		/// The rows that the grid shows, as the grid itself is bound to them.
		/// </summary>
		private static CurrencyManager GridList(DataGrid grid)
		{
			// The grid and this helper share one CurrencyManager for the same source, so Count and
			// AddNew act on the rows the grid shows.
			return (CurrencyManager)grid.BindingContext[grid.DataSource, grid.DataMember];
		}

		/// <summary>
		/// The favourites grid's rows as "name|IP|port", read through the grid.
		/// </summary>
		private static string[] GridRows(Form1 form)
		{
			DataGrid grid = Field<DataGrid>(form, "tblFavs");
			int count = GridList(grid).Count;
			// DataGrid's indexer takes a row and then a column, so grid[i, 2] is row i's Port
			// cell.
			return Enumerable.Range(0, count).Select(i => grid[i, 0] + "|" + grid[i, 1] + "|" + grid[i, 2]).ToArray();
		}

		[Fact]
		public void StartShowsSixTabsAndTheFavouritesColumns()
		{
			using (Form1 form = Open())
			{
				Assert.Equal(new string[] { "Graphics", "Logo Cache", "Server History", "Account", "Favorites", "Movies" },
					Field<TabControl>(form, "tabMain").TabPages.Cast<TabPage>().Select(t => t.Text));
				DataGrid grid = Field<DataGrid>(form, "tblFavs");
				Assert.Equal(new string[] { "Server Name", "I.P.", "Port" },
					GridList(grid).GetItemProperties().Cast<System.ComponentModel.PropertyDescriptor>().Select(p => p.Name));
			}
		}

		[Fact]
		public void ExitClosesTheWindow()
		{
			Form1 form = Open();
			Click(form, "tabLogo", "btnExit1");
			// Closing a form that was opened with Show disposes it, which is why this test has no
			// using block.
			Assert.True(form.IsDisposed);
		}

		[Fact]
		public void FindFolderVerifiesOnlyAFolderWithMods()
		{
			// found is static: a folder verified by an earlier test leaves it set. Start as a new process does.
			typeof(Form1).GetField("found", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
			using (Form1 form = Open())
			{
				RichTextBox text = Field<RichTextBox>(form, "txtMovies");
				FindFolder(form, "NoMods");
				Assert.StartsWith("Could Not Verify", text.Text);
				FindFolder(form, "Game");
				Assert.StartsWith("Verified", text.Text);
			}
		}

		[Fact]
		public void DisableMoviesRenamesTheMoviesFolderOnce()
		{
			using (Form1 form = Open())
			{
				RichTextBox text = Field<RichTextBox>(form, "txtMovies");
				Click(form, "tabMovies", "btnRenameMovies");
				Assert.EndsWith("Please Find BF2 Directory First", text.Text);
				FindFolder(form, "Game");
				Click(form, "tabMovies", "btnRenameMovies");
				Assert.False(Directory.Exists(Path.Combine(game, "mods", "bf2", "Movies")));
				Assert.True(Directory.Exists(Path.Combine(game, "mods", "bf2", "bakMovies")));
				Assert.EndsWith("Successfully Disabled Movies", text.Text);
				Click(form, "tabMovies", "btnRenameMovies");
				Assert.EndsWith("Movies Have Already Been Disabled", text.Text);
			}
		}

		[Fact]
		public void CleanLogoCacheDeletesItsSubfoldersOnly()
		{
			using (Form1 form = Open())
			{
				Click(form, "tabLogo", "btnCleanLogo");
				Assert.Empty(Directory.GetDirectories(logo));
				Assert.True(File.Exists(Path.Combine(logo, "keep.dat")));
				string text = Field<RichTextBox>(form, "txtLogoResults").Text;
				Assert.Contains("clan1", text);
				Assert.Contains("clan2", text);
				// The count is the two subfolders of the cache, clan1 and clan2; keep.dat is not
				// counted.
				Assert.EndsWith("2 Files Deleted", text);
				Assert.False(Field<Button>(form, "btnCleanLogo").Enabled);
			}
		}

		[Fact]
		public void ChoosingAProfileShowsItsFavourites()
		{
			using (Form1 form = Open())
			{
				Choose(form, "tabFav", "cmbProfiles", "0001");
				// The unprefixed Bare line gives no row. The asserted ports are not the ones in
				// the file, so the form changes ports as it reads them. Default's Stock entry is
				// expected to show no row.
				Assert.Equal(new string[] { "Alpha|127.0.0.1|16567", "Beta|127.0.0.2|16767" }, GridRows(form));
				Choose(form, "tabFav", "cmbProfiles", "Default");
				Assert.Empty(GridRows(form));
			}
		}

		[Fact]
		public void ApplyChangesWritesTheGridsFavourites()
		{
			using (Form1 form = Open())
			{
				Choose(form, "tabFav", "cmbProfiles", "0001");
				DataGrid grid = Field<DataGrid>(form, "tblFavs");
				grid[0, 0] = "Alpha Two";
				// A new row, as typing into the grid's last line makes one.
				CurrencyManager rows = GridList(grid);
				// AddNew appends row index 2 after Alpha and Beta and makes it current.
				// EndCurrentEdit then commits it to the table before the click.
				rows.AddNew();
				grid[2, 0] = "New";
				grid[2, 1] = "127.0.0.6";
				grid[2, 2] = "16568";
				rows.EndCurrentEdit();
				// A backup left over from an earlier failed run, longer than the new profile.
				File.WriteAllText(general + "bak", new string('x', 1000));
				// The file is checked after the using block has disposed the form. The grid ports
				// 16567, 16767 and 16568 are expected in the file as 29900, 16865 and 29901, and
				// Skip(4) keeps the Bare line and everything after it.
				Click(form, "tabFav", "btnApplyChanges");
			}
			// The grid's favourites follow the filter line in place of the old ones.
			Assert.Equal(sample.Take(2).Concat(new string[] {
				"GeneralSettings.addFavouriteServer \"127.0.0.1\" 29900 \"Alpha Two\"",
				"GeneralSettings.addFavouriteServer \"127.0.0.2\" 16865 \"Beta\"",
				"GeneralSettings.addFavouriteServer \"127.0.0.6\" 29901 \"New\"" }).Concat(sample.Skip(4)),
				File.ReadAllLines(general));
		}

		[Fact]
		public void CleanHistoryRemovesTheHistoryLines()
		{
			using (Form1 form = Open())
			{
				Choose(form, "tabGeneral", "cmbHistory", "0001");
				// A backup left over from an earlier failed run, longer than the new profile.
				File.WriteAllText(general + "bak", new string('x', 1000));
				Click(form, "tabGeneral", "btnCleanHistory");
				Assert.Equal("Removed: Gamma\nRemoved: Delta\n", Field<RichTextBox>(form, "txtHistory").Text);
			}
			// Take(5) keeps everything up to and including the Bare line, and Skip(7) keeps only
			// setViewDistance, so exactly the two addServerHistory lines are expected to be gone.
			Assert.Equal(sample.Take(5).Concat(sample.Skip(7)), File.ReadAllLines(general));
		}

		[Fact]
		public void CleanLogoCacheAndFindFolderKeepTheProfileList()
		{
			using (Form1 form = Open())
			{
				// Cleaning the cache and verifying a folder come first, to show that neither
				// action changes the profile list that the Favorites combo then uses.
				Click(form, "tabLogo", "btnCleanLogo");
				FindFolder(form, "Game");
				Choose(form, "tabFav", "cmbProfiles", "0001");
				Assert.Equal(2, GridRows(form).Length);
				Choose(form, "tabFav", "cmbProfiles", "Default");
				Assert.Empty(GridRows(form));
			}
		}
	}
}
