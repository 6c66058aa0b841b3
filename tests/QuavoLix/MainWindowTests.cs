using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using QuavoLix.Classes;
using QuavoLix.Ui.Controls;
using Xunit;

namespace QuavoLix.Tests.QuavoLix
{
	[Collection("Registry")]
	public class MainWindowTests
	{
		[Fact]
		public void OpensArchive_ListsRootThenFolder()
		{
			UzConfig.Language = global::QuavoLix.Classes.Languages.AvailableLanguages.Eng;
			string zip = TestFiles.Zip(TestFiles.NewFolder("window"));
			using (MainWindow window = new MainWindow(zip))
			{
				window.Show();
				UzDataGridView grid = window.Controls.OfType<UzDataGridView>().Single();
				Func<string[]> names = () => ((grid.DataSource as List<GridRow>) ?? new List<GridRow>()).Select(r => r.Name).ToArray();
				for (int i = 0; i < 200 && names().Length == 0; i++)
				{
					Application.DoEvents();
					Thread.Sleep(50);
				}
				Assert.Equal(new[] { "docs", "readme.txt", "secret.txt" }, names());
				Assert.Equal("QuavoLix - a.zip", window.Text);
				Assert.False(grid.Wait);
				Assert.True((grid.DataSource as List<GridRow>)[2].Encrypted);

				window.OpenRow(0);
				Assert.Equal(new[] { "Folder up", "sub", "numbers.txt" }, names());
				Assert.True((grid.DataSource as List<GridRow>)[0].IsDotDot);
				window.OpenRow(0);
				Assert.Equal("docs", names()[0]);
			}
		}
	}
}
