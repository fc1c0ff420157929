using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BattlefieldCleaner;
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
		private static readonly string game = Path.Combine(home, "Game");

		public FormTests()
		{
			if (Directory.Exists(game))
			{
				Directory.Delete(game, true);
			}
			Directory.CreateDirectory(Path.Combine(game, "mods", "bf2", "Movies"));
			Directory.CreateDirectory(Path.Combine(home, "NoMods", "bf2"));
		}

		private static T Field<T>(Form1 form, string name)
		{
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

		/// <summary>
		/// Clicks Find Folder and answers the folder dialog with a folder under HOME.
		/// </summary>
		private static void FindFolder(Form1 form, string folder)
		{
			Timer timer = new Timer();
			timer.Interval = 200;
			timer.Tick += delegate
			{
				Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != form);
				if (dialog == null)
				{
					return;
				}
				timer.Stop();
				TreeView tree = dialog.Controls.OfType<TreeView>().First();
				TreeNode personal = tree.Nodes[0].Nodes.Cast<TreeNode>().First(n => n.Text == "Personal");
				personal.Expand();
				tree.SelectedNode = personal.Nodes.Cast<TreeNode>().First(n => n.Text == folder);
				dialog.Controls.OfType<Button>().First(b => b.Text == "OK").PerformClick();
			};
			timer.Start();
			Click(form, "tabMovies", "btnFindFolder");
			timer.Dispose();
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
					grid.BindingContext[grid.DataSource, grid.DataMember].GetItemProperties().Cast<System.ComponentModel.PropertyDescriptor>().Select(p => p.Name));
			}
		}

		[Fact]
		public void ExitClosesTheWindow()
		{
			Form1 form = Open();
			Click(form, "tabLogo", "btnExit1");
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
	}
}
