/*
 * Checks that MainViewModel, loaded the way MainPage loads it, gives the poems grouped by
 * recipient, twenty gallery rows whose pictures the project holds, and a send history rebuilt from
 * the shared application settings. Each test calls Loaded for a new model. The history test first
 * writes keys through SaveHistory, and Dispose removes them so the next test starts without them.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using Xunit;

namespace Поздравления.Tests
{
    // MainViewModel as MainPage uses it: made once, LoadData when IsDataLoaded is false, then bound.
    public class MainViewModelTests : IDisposable
    {
        static MainViewModel Loaded()
        {
            MainViewModel viewModel = new MainViewModel();
            if (!viewModel.IsDataLoaded)
            {
                viewModel.LoadData();
            }
            return viewModel;
        }

        // The three keys of one send, under the index that MainPage.saveHistory takes.
        static void SaveHistory(string img, string text, string number)
        {
            // Each send adds three keys but the count is halved, so sends made at counts 0, 3 and
            // 6 get indexes 0, 1 and 3, and index 2 is never written.
            int count = IsolatedStorageSettings.ApplicationSettings.Count / 2;
            IsolatedStorageSettings.ApplicationSettings["img" + count] = img;
            IsolatedStorageSettings.ApplicationSettings["text" + count] = text;
            IsolatedStorageSettings.ApplicationSettings["number" + count] = number;
        }

        public void Dispose()
        {
            // ApplicationSettings is one static instance shared by every test, so keys left behind
            // would shift the next SaveHistory index; indexes 0 to 9 cover all that these tests
            // write.
            for (int i = 0; i < 10; i++)
            {
                IsolatedStorageSettings.ApplicationSettings.Remove("img" + i);
                IsolatedStorageSettings.ApplicationSettings.Remove("text" + i);
                IsolatedStorageSettings.ApplicationSettings.Remove("number" + i);
            }
        }

        [Fact]
        public void LoadDataGivesThePoemsByGroupAndTheMotherGroupInItemsNew()
        {
            MainViewModel viewModel = Loaded();

            Assert.Equal(45, viewModel.Items.Count);
            Assert.True(viewModel.IsDataLoaded);
            var groups = viewModel.Items.Select(item => item.LineOne).ToList();
            // Keeps the first item of each consecutive run and tags it with that group's count
            // over the whole list. A group split into two runs would appear twice and fail the
            // match. The counts sum to 45.
            var runs = groups.Where((group, i) => i == 0 || groups[i - 1] != group)
                .Select(group => group + ":" + groups.Count(g => g == group));
            Assert.Equal(new[] { "Для мамы:10", "Для бабушки:6", "Для жены:5", "Для девушки:7", "Для сестры:6", "На все случаи:11" }, runs);
            Assert.Equal(viewModel.Items.Take(10), viewModel.ItemsNew);
        }

        [Fact]
        public void LoadDataGivesTwentyGalleryRowsOfPicturesThatTheProjectHolds()
        {
            MainViewModel viewModel = Loaded();

            string src = AppContext.BaseDirectory;
            // Walks up from the test output folder until it reaches the folder that holds
            // src/Поздравления.csproj.
            while (!File.Exists(Path.Combine(src, "src", "Поздравления.csproj")))
            {
                src = Path.GetDirectoryName(src.TrimEnd(Path.DirectorySeparatorChar));
            }
            src = Path.Combine(src, "src");
            string project = File.ReadAllText(Path.Combine(src, "Поздравления.csproj"));

            Assert.Equal(20, viewModel.ItemsImage.Count);
            for (int row = 0; row < 20; row++)
            {
                Assert.Equal("/Поздравления;component/Img/" + (2 * row) + ".jpg", viewModel.ItemsImage[row].iPath0);
                Assert.Equal("/Поздравления;component/Img/" + (2 * row + 1) + ".jpg", viewModel.ItemsImage[row].iPath1);
            }
            foreach (string path in viewModel.ItemsImage.SelectMany(row => new[] { row.iPath0, row.iPath1 }))
            {
                string file = path.Substring("/Поздравления;component/".Length);
                Assert.True(File.Exists(Path.Combine(src, file)), file);
                // The project file writes resource paths with backslashes, so Img/0.jpg must
                // appear there as Img\0.jpg.
                Assert.Contains("<Resource Include=\"" + file.Replace('/', '\\') + "\" />", project);
            }
        }

        [Fact]
        public void LoadDataRebuildsTheHistoryInIndexOrderSkippingAnIncompleteIndex()
        {
            SaveHistory("/Поздравления;component/Img/3.jpg", "Первый", "89001112233");
            SaveHistory("/Поздравления;component/none.png", "Второй", "89004445566");
            SaveHistory("/Поздравления;component/Img/7.jpg", "Нет текста.", "mama@mail.ru");
            Assert.True(IsolatedStorageSettings.ApplicationSettings.Contains("number3"));
            // With text1 removed, index 1 is incomplete and must be skipped, so the result holds
            // index 0 and then index 3.
            IsolatedStorageSettings.ApplicationSettings.Remove("text1");

            MainViewModel viewModel = Loaded();

            Assert.Equal(new[] { "/Поздравления;component/Img/3.jpg|Первый|89001112233", "/Поздравления;component/Img/7.jpg|Нет текста.|mama@mail.ru" },
                viewModel.ItemsHistory.Select(entry => entry.img + "|" + entry.txt + "|" + entry.number));
        }
    }
}
