/*
 * Lets the user pick a card image and a greeting text from panorama items in either order, then
 * hands the result to the phone's SMS, MMS-style or email compose tasks and records each send in
 * isolated-storage settings and in App.ViewModel.ItemsHistory. The tap handlers share state
 * through textP, imageP, work1 and work2. The first pick shows a hint and a cancel link, and the
 * second pick (or the "without" link) calls send. send fades the panorama content out and the send
 * buttons in, and reset reverses either the half-finished or the finished selection. Every
 * animation runs on a short-lived worker thread that changes the UI only through
 * Dispatcher.BeginInvoke. A separate scroll helper rotates the arrow image3 and scrolls
 * scrollViewer2, gated by the layout flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using System.IO.IsolatedStorage;
using System.Threading;
using System.ComponentModel;
using System.IO;
using Microsoft.Phone.Tasks;

namespace Поздравления
{
    public partial class MainPage : PhoneApplicationPage
    {
        /// <summary>
        /// textP holds the chosen greeting text and imageP becomes "true" once a card is chosen; an
        /// empty string means nothing has been picked for that half, and send runs only when both
        /// are non-empty.
        /// </summary>
        string textP = "", imageP = "";
        /// <summary>
        /// The text box's original background, captured in the constructor so that errInput can
        /// restore it after flashing the box yellow.
        /// </summary>
        SolidColorBrush br;
        /// <summary>
        /// Holds image1's initial source, the "no card" placeholder; send, imageLeft and
        /// hyperlinkButton2 compare image1.Source against it to tell whether a real card is chosen.
        /// </summary>
        Image noneImg = new Image();
        /// <summary>
        /// work2 is set when an image was picked first and the text is still missing; work1 is the
        /// same for text. While either is set, a second tap of the same kind flashes the hint
        /// instead of replacing the choice, and the back key resets instead of leaving.
        /// </summary>
        bool work1 = false, work2 = false;
        /// <summary>
        /// Shared with the scroll worker threads: image3_Tap writes the start offset into n and the
        /// bottom bound into height, and scrollDown and scrollUp then read them.
        /// </summary>
        double n, offset, height;

        /// <summary>
        /// Storyboard/animation pairs: sba1/daa1 fade st1 in, sba2/daa2 fade st2 in, and sba3/daa3
        /// and sba4/daa4 fade pItem1 and pItem2. Callers replace a pair with fresh instances before
        /// starting the thread that fills and begins it, so each run starts from an empty
        /// storyboard.
        /// </summary>
        Storyboard sba1 = new System.Windows.Media.Animation.Storyboard();
        DoubleAnimation daa1 = new System.Windows.Media.Animation.DoubleAnimation();
        Storyboard sba2 = new System.Windows.Media.Animation.Storyboard();
        DoubleAnimation daa2 = new System.Windows.Media.Animation.DoubleAnimation();
        Storyboard sba3 = new System.Windows.Media.Animation.Storyboard();
        DoubleAnimation daa3 = new System.Windows.Media.Animation.DoubleAnimation();
        Storyboard sba4 = new System.Windows.Media.Animation.Storyboard();
        DoubleAnimation daa4 = new System.Windows.Media.Animation.DoubleAnimation();
        /// <summary>
        /// sbab1..sbab4 with dab1..dab4 fade btnSms, btnMms, btnEmail and border1 in (animBtn) or
        /// out (animBtn2).
        /// </summary>
        Storyboard sbab1 = new System.Windows.Media.Animation.Storyboard();
        Storyboard sbab2 = new System.Windows.Media.Animation.Storyboard();
        Storyboard sbab3 = new System.Windows.Media.Animation.Storyboard();
        Storyboard sbab4 = new System.Windows.Media.Animation.Storyboard();
        DoubleAnimation dab1 = new System.Windows.Media.Animation.DoubleAnimation();
        DoubleAnimation dab2 = new System.Windows.Media.Animation.DoubleAnimation();
        DoubleAnimation dab3 = new System.Windows.Media.Animation.DoubleAnimation();
        DoubleAnimation dab4 = new System.Windows.Media.Animation.DoubleAnimation();
        /// <summary>
        /// sbF/daF dim the whole panorama to 0.7 when the send panel appears; sbFn/daFn below bring
        /// it back to 1 on reset.
        /// </summary>
        Storyboard sbF = new System.Windows.Media.Animation.Storyboard();
        DoubleAnimation daF = new System.Windows.Media.Animation.DoubleAnimation();
        Storyboard sbFn = new System.Windows.Media.Animation.Storyboard();
        DoubleAnimation daFn = new System.Windows.Media.Animation.DoubleAnimation();

        /// <summary>
        /// Loads the view model before InitializeComponent so that the bindings set up in the
        /// constructor already have data. MainPage_Loaded repeats the same IsDataLoaded check.
        /// </summary>
        public MainPage()
        {
            if (!App.ViewModel.IsDataLoaded)
            {
                App.ViewModel.LoadData();
            }
            InitializeComponent();

            DataContext = App.ViewModel;
            this.Loaded += new RoutedEventHandler(MainPage_Loaded);
            this.BackKeyPress += new EventHandler<CancelEventArgs>(MainPage_BackKeyPress);

            // Must run after InitializeComponent: it snapshots the designer image and brush before
            // any tap or flash changes them.
            noneImg.Source = image1.Source;
            br = (SolidColorBrush)textBox1.Background;
            // Fills the category combo with the distinct LineOne values in first-seen order; for
            // example, items with LineOne A, A, B give the list [A, B].
            comboBox1.ItemsSource = App.ViewModel.Items.Select(item => item.LineOne).Distinct().ToList();
            // Subscribes to the inner drop-down list rather than the combo itself; the handler
            // copies the choice back into comboBox1.
            comboBox1.DropDownList.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(DropDownList_SelectionChanged);
        }
        /// <summary>
        /// Filters by the chosen category: copies the drop-down choice into the combo, closes the
        /// list, then rebuilds ItemsNew from Items. ItemsNew ends up holding every item whose
        /// LineOne equals the selection, in the original order.
        /// </summary>
        void DropDownList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            comboBox1.SelectedItem = comboBox1.DropDownList.SelectedItem;
            comboBox1.CollapseList();
            App.ViewModel.ItemsNew.Clear();
            for (int i = 0; i < App.ViewModel.Items.Count; i++)
            {
                if (App.ViewModel.Items[i].LineOne == (string)comboBox1.SelectedItem)
                {
                    App.ViewModel.ItemsNew.Add(App.ViewModel.Items[i]);
                }
            }
        }
        /// <summary>
        /// While a selection is half made, or while the send panel is showing (the panorama is
        /// disabled by pauT), the back key undoes that state through reset and cancels navigation;
        /// otherwise the page's default back behaviour runs.
        /// </summary>
        void MainPage_BackKeyPress(object sender, CancelEventArgs e)
        {
            if (work1 || work2 || !panorama.IsEnabled)
            {
                reset();
                e.Cancel = true;
            }
        }

        private void MainPage_Loaded(object sender, RoutedEventArgs e)
        {
            if (!App.ViewModel.IsDataLoaded)
            {
                App.ViewModel.LoadData();
            }
            // The history Clear button stays hidden until at least one send has been recorded.
            if (App.ViewModel.ItemsHistory.Count != 0)
            {
                Clear.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Handles a tap on a card thumbnail; the tapped Image's Source and Tag are copied into
        /// image1, and the Tag is later used as the resource path and history key.
        /// </summary>
        private void image1_Tap(object sender, GestureEventArgs e)
        {
            // Suppresses the scroll-edge bounce in scrollViewer2_LayoutUpdated; stop2, started at
            // the end of this handler, turns it back on after 200 ms.
            layout = false;
            // A top margin of 20 marks the selection-in-progress layout; reset returns it to 0,
            // and animLayout bounces from 20 instead of 0 while work1 or work2 is set.
            image3.Margin = new Thickness(0, 20, 12, 0);
            // A card is already waiting for its text, so a further card tap only flashes the hint
            // and link (teColor); the branches below leave the earlier choice in place.
            if (work2) { Thread t = new Thread(new ThreadStart(teColor)); t.Start(); };
            // First pick of anything: fades st1 in, moves the panorama to pItem1, hides pItem3,
            // and shows the hint, the "without text" link and the cancel link.
            if (imageP == "" && !work2 && textP == "")
            {
                st1.Opacity = 0;
                panorama.DefaultItem = pItem1;
                sba1 = new System.Windows.Media.Animation.Storyboard();
                daa1 = new System.Windows.Media.Animation.DoubleAnimation();
                Thread th = new Thread(new ThreadStart(animItemLb1));
                th.Start();
                imageP = "true";
                image1.Source = ((Image)sender).Source;
                image1.Tag = ((Image)sender).Tag;
                pItem3.Visibility = Visibility.Collapsed;
                work2 = true;
                if (textBlock1.Visibility == Visibility.Collapsed)
                {
                    textBlock1.Text = "Открытка выбрана";
                    hyperlinkButton2.Content = "Без текста";
                    textBlock1.Visibility = Visibility.Visible;
                    hyperlinkButton2.Visibility = Visibility.Visible;
                }
                hyperlinkButton1.Visibility = Visibility.Visible;
            }
            else if (imageP == "" && !work2)
            {
                imageP = "true";
                image1.Source = ((Image)sender).Source;
                image1.Tag = ((Image)sender).Tag;
                work2 = true;
            }
            // Both halves are present, so the card and text are sent. Only work2 is cleared here;
            // reset clears all four state fields.
            if (textP != "" && imageP != "")
            {
                send();
                work2 = false;
            }
            // Re-enables the layout bounce 200 ms later on a worker thread.
            Thread tThread = new Thread(new ThreadStart(stop2));
            tThread.Start();
        }
        /// <summary>
        /// Same steps as image1_Tap. Both handlers write into image1, so whichever Image raised the
        /// event becomes the chosen card; change them together.
        /// </summary>
        private void image2_Tap(object sender, GestureEventArgs e)
        {
            layout = false;
            image3.Margin = new Thickness(0, 20, 12, 0);
            if (work2) { Thread t = new Thread(new ThreadStart(teColor)); t.Start(); };
            if (imageP == "" && !work2 && textP == "")
            {
                st1.Opacity = 0;
                panorama.DefaultItem = pItem1;
                sba1 = new System.Windows.Media.Animation.Storyboard();
                daa1 = new System.Windows.Media.Animation.DoubleAnimation();
                Thread th = new Thread(new ThreadStart(animItemLb1));
                th.Start();
                imageP = "true";
                image1.Source = ((Image)sender).Source;
                image1.Tag = ((Image)sender).Tag;
                pItem3.Visibility = Visibility.Collapsed;
                work2 = true;
                if (textBlock1.Visibility == Visibility.Collapsed)
                {
                    textBlock1.Text = "Открытка выбрана";
                    hyperlinkButton2.Content = "Без текста";
                    textBlock1.Visibility = Visibility.Visible;
                    hyperlinkButton2.Visibility = Visibility.Visible;
                }
                hyperlinkButton1.Visibility = Visibility.Visible;
            }
            else if (imageP == "" && !work2)
            {
                imageP = "true";
                image1.Source = ((Image)sender).Source;
                image1.Tag = ((Image)sender).Tag;
                work2 = true;
            }
            if (textP != "" && imageP != "")
            {
                send();
                work2 = false;
            }
            Thread tThread = new Thread(new ThreadStart(stop2));
            tThread.Start();
        }

        /// <summary>
        /// Acts only when comboBox1's Tag is "On". The first press on pItem1 marks the drop-down's
        /// Tag "On", and any later press collapses the list.
        /// </summary>
        private void pItem1_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if ((string)comboBox1.Tag == "On")
            {
                if ((string)comboBox1.DropDownList.Tag == "On")
                {
                    comboBox1.CollapseList();
                }
                else
                {
                    comboBox1.DropDownList.Tag = "On";
                }
            }
        }
        /// <summary>
        /// Text counterpart of the image taps: the tapped TextBlock's Text becomes textP and is
        /// shown in textBlock4, the preview that send and the compose tasks read.
        /// </summary>
        private void TextBlock_Tap(object sender, GestureEventArgs e)
        {
            layout = false;
            image3.Margin = new Thickness(0, 20, 12, 0);
            // Text is already waiting for its card, so another text tap only flashes the hint.
            if (work1) { Thread t = new Thread(new ThreadStart(teColor)); t.Start(); };
            if (textP == "" && !work1 && imageP == "")
            {
                st2.Opacity = 0;
                panorama.DefaultItem = pItem2;
                sba2 = new System.Windows.Media.Animation.Storyboard();
                daa2 = new System.Windows.Media.Animation.DoubleAnimation();
                Thread tha = new Thread(new ThreadStart(animItemLb2));
                tha.Start();
                textP = ((TextBlock)sender).Text;
                textBlock4.Text = textP;

                pItem3.Visibility = Visibility.Collapsed;
                work1 = true;
                if (textBlock1.Visibility == Visibility.Collapsed)
                {
                    textBlock1.Text = "Текст выбран";
                    hyperlinkButton2.Content = "Без открытки";
                    textBlock1.Visibility = Visibility.Visible;
                    hyperlinkButton2.Visibility = Visibility.Visible;
                }
                hyperlinkButton1.Visibility = Visibility.Visible;
            }
            else if (textP == "" && !work1)
            {
                textP = ((TextBlock)sender).Text;
                textBlock4.Text = textP;
                work1 = true;
            }
            if (textP != "" && imageP != "")
            {
                send();
                work1 = false;
            }
            Thread tThread = new Thread(new ThreadStart(stop2));
            tThread.Start();
        }
        /// <summary>
        /// Runs on a worker thread and queues every UI change through the dispatcher. It enlarges
        /// the hint and flashes it yellow and white four times (4 × (100 + 50) ms, about 600 ms),
        /// restores it, then flashes hyperlinkButton1 once.
        /// </summary>
        private void teColor()
        {
            textBlock1.Dispatcher.BeginInvoke(() =>
            {
                // While enlarged, the hint's top margin moves from 283 to 277, six pixels up, so
                // the larger bold font keeps its place; the final block restores 283.
                textBlock1.Margin = new Thickness(24, 277, 0, 0);
                textBlock1.FontSize = 18;
                textBlock1.FontWeight = FontWeights.Bold;
            });
            textBlock1.Dispatcher.BeginInvoke(() => { textBlock1.Foreground = new SolidColorBrush(Colors.Yellow); });
            for (int i = 0; i < 4; i++)
            {
                // Each Sleep blocks only this worker thread, not the UI thread, so the queued
                // colour changes show as visible steps.
                textBlock1.Dispatcher.BeginInvoke(() => { textBlock1.Foreground = new SolidColorBrush(Colors.Yellow); });
                Thread.Sleep(100);
                textBlock1.Dispatcher.BeginInvoke(() => { textBlock1.Foreground = new SolidColorBrush(Colors.White); });
                Thread.Sleep(50);
            }
            textBlock1.Dispatcher.BeginInvoke(() =>
            {
                textBlock1.FontSize = 14;
                textBlock1.FontWeight = FontWeights.Normal;
                textBlock1.Margin = new Thickness(24, 283, 0, 0);
            });

            hyperlinkButton1.Dispatcher.BeginInvoke(() =>
            {
                // The link grows from width 86 and top 278 to width 100 and top 270 while
                // highlighted; the block after the pause restores both.
                hyperlinkButton1.Width = 100;
                hyperlinkButton1.Margin = new Thickness(0, 270, 48, 0);
                hyperlinkButton1.FontSize = 20;
                hyperlinkButton1.FontWeight = FontWeights.Bold;
            });
            hyperlinkButton1.Dispatcher.BeginInvoke(() => { hyperlinkButton1.Foreground = new SolidColorBrush(Colors.Yellow); });
            Thread.Sleep(100);
            hyperlinkButton1.Dispatcher.BeginInvoke(() => { hyperlinkButton1.Foreground = new SolidColorBrush(Colors.White); });
            Thread.Sleep(50);
            hyperlinkButton1.Dispatcher.BeginInvoke(() =>
            {
                hyperlinkButton1.FontSize = 18;
                hyperlinkButton1.FontWeight = FontWeights.Normal;
                hyperlinkButton1.Margin = new Thickness(0, 278, 48, 0);
                hyperlinkButton1.Width = 86;
            });
        }

        /// <summary>
        /// Finishes a selection. It warns about a card or text already in the history, hides the
        /// selection links, fades pItem1 and pItem2 out, dims the panorama, and fades the send
        /// buttons in; animBtn then disables the panorama, which switches on the send-panel state.
        /// </summary>
        private void send()
        {
            bool imgB = false, txtB = false;
            // Scans every history record. imgB is set when a record's img equals the current card
            // Tag and a real card is chosen; txtB is set when a record's txt equals the preview
            // and the preview is not the "Нет текста." placeholder.
            for (int i = 0; i < App.ViewModel.ItemsHistory.Count; i++)
            {
                if (App.ViewModel.ItemsHistory[i].img == image1.Tag.ToString() && image1.Source != noneImg.Source)
                {
                    imgB = true;
                }
                if (App.ViewModel.ItemsHistory[i].txt == textBlock4.Text && textBlock4.Text != "Нет текста.")
                {
                    txtB = true;
                }
            }
            // The messages only inform the user and sending continues. For example, if the history
            // holds card X with text Y and the user now picks X with new text, imgB is true and
            // txtB is false, so only the card message appears. When neither flag is set, no
            // message is shown.
            if (imgB && txtB)
            {
                MessageBox.Show("Вы уже использовали такую открытку и такой текст.");
            }
            else if (imgB && !txtB)
            {
                MessageBox.Show("Вы уже использовали такую открытку.");
            }
            else if (!imgB)
            {
                if (txtB)
                {
                    MessageBox.Show("Вы уже использовали такой текст.");
                }
            }
            textBlock1.Visibility = Visibility.Collapsed;
            hyperlinkButton1.Visibility = Visibility.Collapsed;
            hyperlinkButton2.Visibility = Visibility.Collapsed;

            // Fresh pairs are created here on the UI thread, before each worker thread fills and
            // begins its pair.
            sba3 = new System.Windows.Media.Animation.Storyboard();
            daa3 = new System.Windows.Media.Animation.DoubleAnimation();
            Thread t = new Thread(new ThreadStart(animItem1));
            t.Start();

            sba4 = new System.Windows.Media.Animation.Storyboard();
            daa4 = new System.Windows.Media.Animation.DoubleAnimation();
            Thread t2 = new Thread(new ThreadStart(animItem2));
            t2.Start();

            sbF = new System.Windows.Media.Animation.Storyboard();
            daF = new System.Windows.Media.Animation.DoubleAnimation();
            Thread fon = new Thread(new ThreadStart(animF));
            fon.Start();

            sbab1 = new System.Windows.Media.Animation.Storyboard();
            sbab2 = new System.Windows.Media.Animation.Storyboard();
            sbab3 = new System.Windows.Media.Animation.Storyboard();
            sbab4 = new System.Windows.Media.Animation.Storyboard();
            dab1 = new System.Windows.Media.Animation.DoubleAnimation();
            dab2 = new System.Windows.Media.Animation.DoubleAnimation();
            dab3 = new System.Windows.Media.Animation.DoubleAnimation();
            dab4 = new System.Windows.Media.Animation.DoubleAnimation();
            Thread button = new Thread(new ThreadStart(animBtn));
            button.Start();
        }

        private void hyperlinkButton1_Click(object sender, RoutedEventArgs e)
        {
            reset();
        }
        /// <summary>
        /// Undoes the selection in two modes. When the panorama is disabled (send panel shown), it
        /// fades everything back and clears the state. Otherwise it clears a half-made selection.
        /// Both paths then restore phone mode in the toggle and, one second later, the phone-mode
        /// button states.
        /// </summary>
        private void reset()
        {
            image3.Margin = new Thickness(0, 0, 12, 0);
            // Send-panel mode: re-enables the panorama first, because the fade-back animations and
            // any further taps need it active.
            if (!panorama.IsEnabled)
            {
                panorama.IsEnabled = true;
                panorama.DefaultItem = pItem1;

                sbab1 = new System.Windows.Media.Animation.Storyboard();
                sbab2 = new System.Windows.Media.Animation.Storyboard();
                sbab3 = new System.Windows.Media.Animation.Storyboard();
                sbab4 = new System.Windows.Media.Animation.Storyboard();
                dab1 = new System.Windows.Media.Animation.DoubleAnimation();
                dab2 = new System.Windows.Media.Animation.DoubleAnimation();
                dab3 = new System.Windows.Media.Animation.DoubleAnimation();
                dab4 = new System.Windows.Media.Animation.DoubleAnimation();
                // animBtn2 fades the four send controls out and collapses them after 600 ms
                // through pauB.
                Thread button = new Thread(new ThreadStart(animBtn2));
                button.Start();

                sba3 = new System.Windows.Media.Animation.Storyboard();
                daa3 = new System.Windows.Media.Animation.DoubleAnimation();
                Thread t = new Thread(new ThreadStart(animItem1On));
                t.Start();

                sba4 = new System.Windows.Media.Animation.Storyboard();
                daa4 = new System.Windows.Media.Animation.DoubleAnimation();
                Thread t2 = new Thread(new ThreadStart(animItem2On));
                t2.Start();

                sbFn = new System.Windows.Media.Animation.Storyboard();
                daFn = new System.Windows.Media.Animation.DoubleAnimation();
                Thread fon = new Thread(new ThreadStart(animFon));
                fon.Start();

                textP = "";
                imageP = "";
                work1 = false;
                work2 = false;

                pItem3.Visibility = Visibility.Visible;
                // Returns the text list to its top so the next pick starts from the beginning.
                scrollViewerText.ScrollToVerticalOffset(0);
            }
            else
            {
                // Half-selection mode: clears the hint and the links, and replays the st1 fade-in
                // from opacity 0 as the image taps do.
                panorama.DefaultItem = pItem1;
                pItem3.Visibility = Visibility.Visible;
                textBlock1.Text = "";
                textBlock1.Visibility = Visibility.Collapsed;
                hyperlinkButton2.Content = "";
                hyperlinkButton2.Visibility = Visibility.Collapsed;
                hyperlinkButton1.Visibility = Visibility.Collapsed;

                textP = "";
                imageP = "";
                work1 = false;
                work2 = false;

                st1.Opacity = 0;
                sba1 = new System.Windows.Media.Animation.Storyboard();
                daa1 = new System.Windows.Media.Animation.DoubleAnimation();
                Thread th = new Thread(new ThreadStart(animItemLb1));
                th.Start();
            }
            // Dark-gray textBlock2 with white textBlock3 is phone mode; imageLeft toggles these
            // colours and imagePlus reads textBlock3 to choose its picker.
            textBlock2.Foreground = new SolidColorBrush(Colors.DarkGray);
            textBlock3.Foreground = new SolidColorBrush(Colors.White);
            Thread t1 = new Thread(new ThreadStart(visibilityBtn));
            t1.Start();
        }
        /// <summary>
        /// After one second, enables SMS and MMS and disables email to match phone mode. This
        /// undoes any button that hyperlinkButton2 or the email toggle disabled.
        /// </summary>
        private void visibilityBtn()
        {
            Thread.Sleep(1000);
            btnSms.Dispatcher.BeginInvoke(() => { btnSms.IsEnabled = true; });
            btnMms.Dispatcher.BeginInvoke(() => { btnMms.IsEnabled = true; });
            btnEmail.Dispatcher.BeginInvoke(() => { btnEmail.IsEnabled = false; });
        }
        /// <summary>
        /// Fades st1 to opacity 1 over 500 ms. The nested BeginInvoke calls are queued on the same
        /// dispatcher in order, so the target is set before the storyboard gets the child and
        /// begins.
        /// </summary>
        private void animItemLb1()
        {
            daa1.Dispatcher.BeginInvoke(() =>
            {
                daa1.Duration = new Duration(TimeSpan.FromMilliseconds(500));
                daa1.To = 1;
                st1.Dispatcher.BeginInvoke(() =>
                {
                    Storyboard.SetTarget(daa1, st1);
                    Storyboard.SetTargetProperty(daa1, new PropertyPath("(st1.Opacity)"));
                });
                sba1.Dispatcher.BeginInvoke(() =>
                {
                    sba1.Children.Add(daa1);
                    sba1.Begin();
                });
            });
        }
        /// <summary>
        /// Same as animItemLb1 for st2, used after the first text pick.
        /// </summary>
        private void animItemLb2()
        {
            daa2.Dispatcher.BeginInvoke(() =>
            {
                daa2.Duration = new Duration(TimeSpan.FromMilliseconds(500));
                daa2.To = 1;
                st2.Dispatcher.BeginInvoke(() =>
                {
                    Storyboard.SetTarget(daa2, st2);
                    Storyboard.SetTargetProperty(daa2, new PropertyPath("(st2.Opacity)"));
                });
                sba2.Dispatcher.BeginInvoke(() =>
                {
                    sba2.Children.Add(daa2);
                    sba2.Begin();
                });
            });
        }
        /// <summary>
        /// Sends with one half missing. The link reads "Без текста" when a card was picked first;
        /// the preview then becomes the "Нет текста." placeholder and SMS is disabled. Otherwise
        /// image1 falls back to the placeholder image and its none.png resource path, and MMS is
        /// disabled.
        /// </summary>
        private void hyperlinkButton2_Click(object sender, RoutedEventArgs e)
        {
            if ((string)hyperlinkButton2.Content == "Без текста")
            {
                textBlock4.Text = "Нет текста.";
                btnSms.IsEnabled = false;
            }
            else
            {
                image1.Source = noneImg.Source;
                image1.Tag = "/Поздравления;component/none.png";
                btnMms.IsEnabled = false;
            }
            send();
        }

        /// <summary>
        /// Fades pItem1 to 0 over 200 ms while the send panel appears; animItem2 does the same for
        /// pItem2.
        /// </summary>
        private void animItem1()
        {
            daa3.Dispatcher.BeginInvoke(() =>
            {
                daa3.Duration = new Duration(TimeSpan.FromMilliseconds(200));
                daa3.To = 0;
                pItem1.Dispatcher.BeginInvoke(() =>
                {
                    Storyboard.SetTarget(daa3, pItem1);
                    Storyboard.SetTargetProperty(daa3, new PropertyPath("(pItem1.Opacity)"));
                });
                sba3.Dispatcher.BeginInvoke(() =>
                {
                    sba3.Children.Add(daa3);
                    sba3.Begin();
                });
            });
        }
        private void animItem2()
        {
            daa4.Dispatcher.BeginInvoke(() =>
            {
                daa4.Duration = new Duration(TimeSpan.FromMilliseconds(200));
                daa4.To = 0;
                pItem2.Dispatcher.BeginInvoke(() =>
                {
                    Storyboard.SetTarget(daa4, pItem2);
                    Storyboard.SetTargetProperty(daa4, new PropertyPath("(pItem2.Opacity)"));
                });
                sba4.Dispatcher.BeginInvoke(() =>
                {
                    sba4.Children.Add(daa4);
                    sba4.Begin();
                });
            });
        }
        /// <summary>
        /// Reverse of animItem1 (to opacity 1). It reuses the daa3/sba3 fields, which is why reset
        /// replaces them before starting this thread.
        /// </summary>
        private void animItem1On()
        {
            daa3.Dispatcher.BeginInvoke(() =>
            {
                daa3.Duration = new Duration(TimeSpan.FromMilliseconds(200));
                daa3.To = 1;
                pItem1.Dispatcher.BeginInvoke(() =>
                {
                    Storyboard.SetTarget(daa3, pItem1);
                    Storyboard.SetTargetProperty(daa3, new PropertyPath("(pItem1.Opacity)"));
                });
                sba3.Dispatcher.BeginInvoke(() =>
                {
                    sba3.Children.Add(daa3);
                    sba3.Begin();
                });
            });
        }
        private void animItem2On()
        {
            daa4.Dispatcher.BeginInvoke(() =>
            {
                daa4.Duration = new Duration(TimeSpan.FromMilliseconds(200));
                daa4.To = 1;
                pItem2.Dispatcher.BeginInvoke(() =>
                {
                    Storyboard.SetTarget(daa4, pItem2);
                    Storyboard.SetTargetProperty(daa4, new PropertyPath("(pItem2.Opacity)"));
                });
                sba4.Dispatcher.BeginInvoke(() =>
                {
                    sba4.Children.Add(daa4);
                    sba4.Begin();
                });
            });
        }
        /// <summary>
        /// For each of btnSms, btnMms, btnEmail and border1: set opacity 0 and make it visible,
        /// then fade it to 1 over 500 ms. The visibility change is queued before the fade, so each
        /// control appears already transparent.
        /// </summary>
        private void animBtn()
        {
            btnSms.Dispatcher.BeginInvoke(() =>
            {
                btnSms.Opacity = 0;
                btnSms.Visibility = Visibility.Visible;
            });
            sbab1.Dispatcher.BeginInvoke(() =>
            {
                dab1.Duration = new Duration(TimeSpan.FromMilliseconds(500));
                dab1.To = 1;
                btnSms.Dispatcher.BeginInvoke(() =>
                {
                    Storyboard.SetTarget(dab1, btnSms);
                    Storyboard.SetTargetProperty(dab1, new PropertyPath("(btnSms.Opacity)"));
                });
                sbab1.Dispatcher.BeginInvoke(() =>
                {
                    sbab1.Children.Add(dab1);
                    sbab1.Begin();
                });
            });

            btnMms.Dispatcher.BeginInvoke(() =>
            {
                btnMms.Opacity = 0;
                btnMms.Visibility = Visibility.Visible;
            });
            sbab2.Dispatcher.BeginInvoke(() =>
            {
                dab2.Duration = new Duration(TimeSpan.FromMilliseconds(500));
                dab2.To = 1;
                btnMms.Dispatcher.BeginInvoke(() =>
                {
                    Storyboard.SetTarget(dab2, btnMms);
                    Storyboard.SetTargetProperty(dab2, new PropertyPath("(btnMms.Opacity)"));
                });
                sbab2.Dispatcher.BeginInvoke(() =>
                {
                    sbab2.Children.Add(dab2);
                    sbab2.Begin();
                });
            });

            btnEmail.Dispatcher.BeginInvoke(() =>
            {
                btnEmail.Opacity = 0;
                btnEmail.Visibility = Visibility.Visible;
            });
            sbab3.Dispatcher.BeginInvoke(() =>
            {
                dab3.Duration = new Duration(TimeSpan.FromMilliseconds(500));
                dab3.To = 1;
                btnEmail.Dispatcher.BeginInvoke(() =>
                {
                    Storyboard.SetTarget(dab3, btnEmail);
                    Storyboard.SetTargetProperty(dab3, new PropertyPath("(btnEmail.Opacity)"));
                });
                sbab3.Dispatcher.BeginInvoke(() =>
                {
                    sbab3.Children.Add(dab3);
                    sbab3.Begin();
                });
            });

            border1.Dispatcher.BeginInvoke(() =>
            {
                border1.Opacity = 0;
                border1.Visibility = Visibility.Visible;
            });
            sbab4.Dispatcher.BeginInvoke(() =>
            {
                dab4.Duration = new Duration(TimeSpan.FromMilliseconds(500));
                dab4.To = 1;
                btnEmail.Dispatcher.BeginInvoke(() =>
                {
                    Storyboard.SetTarget(dab4, border1);
                    Storyboard.SetTargetProperty(dab4, new PropertyPath("(border1.Opacity)"));
                });
                sbab4.Dispatcher.BeginInvoke(() =>
                {
                    sbab4.Children.Add(dab4);
                    sbab4.Begin();
                });
            });

            // pauT disables the panorama once the 500 ms fade is done; the back key and reset read
            // that disabled state as "send panel shown".
            Thread button = new Thread(new ThreadStart(pauT));
            button.Start();
        }
        private void pauT()
        {
            Thread.Sleep(500);
            panorama.Dispatcher.BeginInvoke(() =>
            {
                panorama.IsEnabled = false;
            });
        }
        /// <summary>
        /// Fades the same four controls to 0 over 500 ms without hiding them; pauB collapses them
        /// at 600 ms, after the fade has finished.
        /// </summary>
        private void animBtn2()
        {
            sbab1.Dispatcher.BeginInvoke(() =>
            {
                dab1.Duration = new Duration(TimeSpan.FromMilliseconds(500));
                dab1.To = 0;
                btnSms.Dispatcher.BeginInvoke(() =>
                {
                    Storyboard.SetTarget(dab1, btnSms);
                    Storyboard.SetTargetProperty(dab1, new PropertyPath("(btnSms.Opacity)"));
                });
                sbab1.Dispatcher.BeginInvoke(() =>
                {
                    sbab1.Children.Add(dab1);
                    sbab1.Begin();
                });
            });

            sbab2.Dispatcher.BeginInvoke(() =>
            {
                dab2.Duration = new Duration(TimeSpan.FromMilliseconds(500));
                dab2.To = 0;
                btnMms.Dispatcher.BeginInvoke(() =>
                {
                    Storyboard.SetTarget(dab2, btnMms);
                    Storyboard.SetTargetProperty(dab2, new PropertyPath("(btnMms.Opacity)"));
                });
                sbab2.Dispatcher.BeginInvoke(() =>
                {
                    sbab2.Children.Add(dab2);
                    sbab2.Begin();
                });
            });

            sbab3.Dispatcher.BeginInvoke(() =>
            {
                dab3.Duration = new Duration(TimeSpan.FromMilliseconds(500));
                dab3.To = 0;
                btnEmail.Dispatcher.BeginInvoke(() =>
                {
                    Storyboard.SetTarget(dab3, btnEmail);
                    Storyboard.SetTargetProperty(dab3, new PropertyPath("(btnEmail.Opacity)"));
                });
                sbab3.Dispatcher.BeginInvoke(() =>
                {
                    sbab3.Children.Add(dab3);
                    sbab3.Begin();
                });
            });

            sbab4.Dispatcher.BeginInvoke(() =>
            {
                dab4.Duration = new Duration(TimeSpan.FromMilliseconds(500));
                dab4.To = 0;
                btnEmail.Dispatcher.BeginInvoke(() =>
                {
                    Storyboard.SetTarget(dab4, border1);
                    Storyboard.SetTargetProperty(dab4, new PropertyPath("(border1.Opacity)"));
                });
                sbab4.Dispatcher.BeginInvoke(() =>
                {
                    sbab4.Children.Add(dab4);
                    sbab4.Begin();
                });
            });
            Thread button = new Thread(new ThreadStart(pauB));
            button.Start();
        }
        private void pauB()
        {
            Thread.Sleep(600);
            border1.Dispatcher.BeginInvoke(() =>
            {
                border1.Visibility = Visibility.Collapsed;
                btnSms.Visibility = Visibility.Collapsed;
                btnMms.Visibility = Visibility.Collapsed;
                btnEmail.Visibility = Visibility.Collapsed;
            });
        }

        /// <summary>
        /// Dims the panorama to 0.7 over 500 ms behind the send panel; animFon brings it back to 1
        /// with the separate sbFn/daFn pair.
        /// </summary>
        private void animF()
        {
            daF.Dispatcher.BeginInvoke(() =>
            {
                daF.Duration = new Duration(TimeSpan.FromMilliseconds(500));
                daF.To = 0.7;
                panorama.Dispatcher.BeginInvoke(() =>
                {
                    Storyboard.SetTarget(daF, panorama);
                    Storyboard.SetTargetProperty(daF, new PropertyPath("(panorama.Opacity)"));
                });
                sbF.Dispatcher.BeginInvoke(() =>
                {
                    sbF.Children.Add(daF);
                    sbF.Begin();
                });
            });
        }
        private void animFon()
        {
            daFn.Dispatcher.BeginInvoke(() =>
            {
                daFn.Duration = new Duration(TimeSpan.FromMilliseconds(500));
                daFn.To = 1;
                panorama.Dispatcher.BeginInvoke(() =>
                {
                    Storyboard.SetTarget(daFn, panorama);
                    Storyboard.SetTargetProperty(daFn, new PropertyPath("(panorama.Opacity)"));
                });
                sbFn.Dispatcher.BeginInvoke(() =>
                {
                    sbFn.Children.Add(daFn);
                    sbFn.Begin();
                });
            });
        }

        /// <summary>
        /// Toggles between phone and email mode, using textBlock2's colour as the state, and sets
        /// the keyboard to match. Opacity 0.5 gives press feedback, which imageLeft_MouseLeave
        /// resets to 1.
        /// </summary>
        private void imageLeft_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ((Image)sender).Opacity = 0.5;
            if (((SolidColorBrush)textBlock2.Foreground).Color == Colors.DarkGray)
            {
                textBlock2.Foreground = new SolidColorBrush(Colors.White);
                textBlock3.Foreground = new SolidColorBrush(Colors.DarkGray);
                // Email mode: only the email button is usable, and the keyboard switches to the
                // e-mail address layout.
                btnEmail.IsEnabled = true;
                btnSms.IsEnabled = false;
                btnMms.IsEnabled = false;
                InputScope inputScope = new InputScope();
                InputScopeName inputScopeName = new InputScopeName();
                inputScopeName.NameValue = InputScopeNameValue.EmailSmtpAddress;
                inputScope.Names.Add(inputScopeName);
                textBox1.InputScope = inputScope;
            }
            else
            {
                textBlock2.Foreground = new SolidColorBrush(Colors.DarkGray);
                textBlock3.Foreground = new SolidColorBrush(Colors.White);
                btnEmail.IsEnabled = false;
                // Back to phone mode: SMS is enabled only when a real text is chosen and MMS only
                // when a real card is chosen, so a placeholder half cannot be sent by that
                // channel.
                if (textBlock4.Text != "Нет текста.")
                {
                    btnSms.IsEnabled = true;
                }
                if (image1.Source != noneImg.Source)
                {
                    btnMms.IsEnabled = true;
                }
                InputScope inputScope = new InputScope();
                InputScopeName inputScopeName = new InputScopeName();
                inputScopeName.NameValue = InputScopeNameValue.Digits;
                inputScope.Names.Add(inputScopeName);
                textBox1.InputScope = inputScope;
            }
        }
        /// <summary>
        /// Opens the phone-number chooser in phone mode (textBlock3 white) and the e-mail chooser
        /// otherwise; the Completed handlers put the result into textBox1.
        /// </summary>
        private void imagePlus_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ((Image)sender).Opacity = 0.5;
            if (((SolidColorBrush)textBlock3.Foreground).Color == Colors.White)
            {
                PhoneNumberChooserTask ch = new PhoneNumberChooserTask();
                ch.Completed += new EventHandler<PhoneNumberResult>(ch_Completed);
                ch.Show();
            }
            else
            {
                EmailAddressChooserTask ch = new EmailAddressChooserTask();
                ch.Completed += new EventHandler<Microsoft.Phone.Tasks.EmailResult>(ch2_Completed);
                ch.Show();
            }
        }

        /// <summary>
        /// Any exception raised while reading or applying the chooser result is swallowed, and
        /// textBox1 keeps its old content.
        /// </summary>
        void ch2_Completed(object sender, EmailResult e)
        {
            try
            {
                textBox1.Text = e.Email;
            }
            catch { }
        }
        void ch_Completed(object sender, PhoneNumberResult e)
        {
            try
            {
                textBox1.Text = e.PhoneNumber;
            }
            catch { }
        }

        private void imageLeft_MouseLeave(object sender, MouseEventArgs e)
        {
            ((Image)sender).Opacity = 1;
        }
        private void imagePlus_MouseLeave(object sender, MouseEventArgs e)
        {
            ((Image)sender).Opacity = 1;
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            reset();
        }

        /// <summary>
        /// Accepts a recipient longer than 9 characters; for example, "0123456789" (10 characters)
        /// opens the SMS composer, while 9 digits only flash the box yellow. The history is written
        /// once the composer is shown.
        /// </summary>
        private void btnSms_Click(object sender, RoutedEventArgs e)
        {
            if (textBox1.Text.Length > 9)
            {
                SmsComposeTask smsComposeTask = new SmsComposeTask();
                smsComposeTask.To = textBox1.Text;
                smsComposeTask.Body = textBlock4.Text;
                smsComposeTask.Show();
                saveHistory(image1.Tag.ToString(), textBlock4.Text, textBox1.Text);
            }
            else
            {
                Thread errInput = new Thread(new ThreadStart(this.errInput));
                errInput.Start();
            }
        }
        /// <summary>
        /// Uses the same length rule as SMS. The placeholder text becomes an empty body, and the
        /// card resource at image1.Tag is copied into the phone's media library under that same
        /// name before the history is written.
        /// </summary>
        private void btnMms_Click(object sender, RoutedEventArgs e)
        {
            if (textBox1.Text.Length > 9)
            {
                SmsComposeTask smsComposeTask = new SmsComposeTask();
                smsComposeTask.To = textBox1.Text;
                if (textBlock4.Text == "Нет текста.")
                {
                    smsComposeTask.Body = "";
                }
                else
                {
                    smsComposeTask.Body = textBlock4.Text;
                }
                smsComposeTask.Show();
                using (var mediaLibrary = new Microsoft.Xna.Framework.Media.MediaLibrary())
                {
                    var uri = new Uri(image1.Tag.ToString(), UriKind.Relative);
                    using (Stream stream = Application.GetResourceStream(uri).Stream)
                    {
                        // GetResourceStream resolves the Tag as a relative app resource path; the
                        // placeholder's none.png path is copied the same way when no card was
                        // chosen.
                        mediaLibrary.SavePicture(image1.Tag.ToString(), stream);
                    }
                }
                saveHistory(image1.Tag.ToString(), textBlock4.Text, textBox1.Text);
            }
            else
            {
                Thread errInput = new Thread(new ThreadStart(this.errInput));
                errInput.Start();
            }
        }
        private void btnEmail_Click(object sender, RoutedEventArgs e)
        {
            if (textBox1.Text.Contains("@") && textBox1.Text.Contains("."))
            {
                EmailComposeTask emailComposeTask = new EmailComposeTask();
                emailComposeTask.To = textBox1.Text;
                emailComposeTask.Subject = "С 8 марта!";
                if (textBlock4.Text == "Нет текста.")
                {
                    emailComposeTask.Body = "";
                }
                else
                {
                    emailComposeTask.Body = textBlock4.Text;
                }
                emailComposeTask.Show();
                using (var mediaLibrary = new Microsoft.Xna.Framework.Media.MediaLibrary())
                {
                    var uri = new Uri(image1.Tag.ToString(), UriKind.Relative);
                    using (Stream stream = Application.GetResourceStream(uri).Stream)
                    {
                        mediaLibrary.SavePicture(image1.Tag.ToString(), stream);
                    }
                }
                saveHistory(image1.Tag.ToString(), textBlock4.Text, textBox1.Text);
            }
            else
            {
                Thread errInput = new Thread(new ThreadStart(this.errInput));
                errInput.Start();
            }
        }
        /// <summary>
        /// Flashes the recipient box yellow four times, about 600 ms, restoring the background
        /// captured in br after each flash.
        /// </summary>
        private void errInput()
        {
            for (int i = 0; i < 4; i++)
            {
                textBox1.Dispatcher.BeginInvoke(() => { textBox1.Background = new SolidColorBrush(Colors.Yellow); });
                Thread.Sleep(100);
                textBlock1.Dispatcher.BeginInvoke(() => { textBox1.Background = br; });
                Thread.Sleep(50);
            }
        }
        /// <summary>
        /// Stores one sent item as three settings keys sharing a numeric suffix, mirrors it into
        /// ItemsHistory, and reveals the Clear button.
        /// </summary>
        void saveHistory(string imageSource, string textSource, string number)
        {
            // The suffix is half the current number of settings entries; for example, with 6
            // entries count is 3 and the keys are img3, text3 and number3.
            int count = IsolatedStorageSettings.ApplicationSettings.Count / 2;
            string img = ("img" + count.ToString());
            string txt = ("text" + count.ToString());
            string number1 = ("number" + count.ToString());
            IsolatedStorageSettings.ApplicationSettings[img] = imageSource;
            IsolatedStorageSettings.ApplicationSettings[txt] = textSource;
            IsolatedStorageSettings.ApplicationSettings[number1] = number;
            App.ViewModel.ItemsHistory.Add(new ItemViewHistory { img = imageSource, txt = textSource, number = number });
            if (Clear.Visibility == Visibility.Collapsed)
            {
                Clear.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Shows the confirmation dialog and hides the history list lb3 behind it; button2 confirms
        /// the clear and button3 cancels.
        /// </summary>
        private void Clear_Click(object sender, RoutedEventArgs e)
        {
            lb3.Opacity = 0;
            Dialog.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Computes n the same way saveHistory does, then checks suffixes 0..n-1 and removes a
        /// suffix's keys only when all three are present. For example, with 6 entries it checks
        /// suffixes 0, 1 and 2.
        /// </summary>
        private void clearHistory()
        {
            int n = IsolatedStorageSettings.ApplicationSettings.Count / 2;
            for (int i = 0; i < n; i++)
            {
                string img = "img" + i.ToString();
                string txt = "text" + i.ToString();
                string number = "number" + i.ToString();
                if (IsolatedStorageSettings.ApplicationSettings.Contains(img) && IsolatedStorageSettings.ApplicationSettings.Contains(txt) && IsolatedStorageSettings.ApplicationSettings.Contains(number))
                {
                    IsolatedStorageSettings.ApplicationSettings.Remove(img);
                    IsolatedStorageSettings.ApplicationSettings.Remove(txt);
                    IsolatedStorageSettings.ApplicationSettings.Remove(number);
                }
            }
            // The in-memory history is cleared in full, whatever was found in settings.
            App.ViewModel.ItemsHistory.Clear();
        }

        private void button2_Click(object sender, RoutedEventArgs e)
        {
            clearHistory();
            Clear.Visibility = Visibility.Collapsed;
            Dialog.Visibility = Visibility.Collapsed;
            lb3.Opacity = 1;
        }
        private void button3_Click(object sender, RoutedEventArgs e)
        {
            Dialog.Visibility = Visibility.Collapsed;
            lb3.Opacity = 1;
        }

        /// <summary>
        /// Arrow tap: at angle 0 it scrolls the card list to the bottom, at 180 back to the top,
        /// rotating the arrow in parallel. The view first jumps to within 50 of the target and then
        /// animates the rest.
        /// </summary>
        private void image3_Tap(object sender, GestureEventArgs e)
        {
            layout = false;
            int x = 50;
            if ((int)rotate.Angle == 0)
            {
                offset = scrollViewer2.VerticalOffset;
                n = scrollViewer2.ScrollableHeight;
                height = n;
                // Start point for the downward scroll. For example, with ScrollableHeight 300 and
                // offset 100, n = 250, so scrollDown animates from 250 to 300. If the offset is
                // already 280 (past 250), it starts at 280 instead.
                if (offset > n - x) { n = offset; } else { n = n - x; }
                Thread thGo = new Thread(new ThreadStart(animDownGo));
                thGo.Start();
                Thread thG = new Thread(new ThreadStart(scrollDown));
                thG.Start();
            }
            else if ((int)rotate.Angle == 180)
            {
                offset = scrollViewer2.VerticalOffset;
                n = 0;
                // Upward: start at the current offset when it is under 50, otherwise at 50. For
                // example, offset 200 gives n = 50, then scrollUp animates from 50 to 0.
                if (offset < x) { n = offset; } else { n = x; }
                Thread thUnGo = new Thread(new ThreadStart(animDownUnGo));
                thUnGo.Start();
                Thread thU = new Thread(new ThreadStart(scrollUp));
                thU.Start();
            }
            Thread tThread = new Thread(new ThreadStart(stop2));
            tThread.Start();
        }
        /// <summary>
        /// Steps the angle 0, 6, …, 174 (30 steps, about 1 ms apart) and finally sets exactly 180.
        /// The per-iteration copy in angle gives each queued lambda its own value rather than the
        /// loop variable.
        /// </summary>
        private void animDownGo()
        {
            for (int i = 0; i < 180; i += 6)
            {
                int angle = i;
                rotate.Dispatcher.BeginInvoke(() =>
                {
                    rotate.Angle = angle;
                });
                Thread.Sleep(1);
            }
            rotate.Dispatcher.BeginInvoke(() => { rotate.Angle = 180; });
        }
        /// <summary>
        /// Mirror of animDownGo: steps 180 down to 6, then sets exactly 0.
        /// </summary>
        private void animDownUnGo()
        {
            for (int i = 180; i > 0; i -= 6)
            {
                int angle = i;
                rotate.Dispatcher.BeginInvoke(() =>
                {
                    rotate.Angle = angle;
                });
                Thread.Sleep(1);
            }
            rotate.Dispatcher.BeginInvoke(() => { rotate.Angle = 0; });
        }
        /// <summary>
        /// Reads n and height set by image3_Tap and scrolls in steps of 4 pixels, about 2 ms apart;
        /// the final call snaps to the real bottom in case the last step fell short.
        /// </summary>
        private void scrollDown()
        {
            for (double i = n; i < height; i += 4)
            {
                double y = i;
                scrollViewer2.Dispatcher.BeginInvoke(() =>
                {
                    scrollViewer2.ScrollToVerticalOffset(y);
                });
                Thread.Sleep(2);
            }
            scrollViewer2.Dispatcher.BeginInvoke(() => { scrollViewer2.ScrollToVerticalOffset(scrollViewer2.ScrollableHeight); });
        }
        /// <summary>
        /// Scrolls from n down in steps of 4 and then snaps to 0; for n = 50 that queues 50, 46, …,
        /// 2, then 0.
        /// </summary>
        private void scrollUp()
        {
            for (double i = n; i > 0; i -= 4)
            {
                double y = i;
                scrollViewer2.Dispatcher.BeginInvoke(() =>
                {
                    scrollViewer2.ScrollToVerticalOffset(y);
                });
                Thread.Sleep(2);
            }
            scrollViewer2.Dispatcher.BeginInvoke(() => { scrollViewer2.ScrollToVerticalOffset(0); });
        }

        /// <summary>
        /// layout gates the edge bounce in scrollViewer2_LayoutUpdated, and the tap handlers,
        /// animLayout and stop/stop2 all turn it off and back on. addEvent is true while that
        /// handler is not subscribed.
        /// </summary>
        bool layout = true, addEvent = true;
        /// <summary>
        /// When the list sits at its top or bottom, it turns the gate off before starting
        /// animLayout, so the layout passes caused by the bounce itself do not start it again.
        /// </summary>
        private void scrollViewer2_LayoutUpdated(object sender, EventArgs e)
        {
            if (layout)
            {
                if (scrollViewer2.VerticalOffset == 0 || scrollViewer2.VerticalOffset == scrollViewer2.ScrollableHeight)
                {
                    layout = false;
                    Thread t = new Thread(animLayout);
                    t.Start();
                }
            }
        }
        /// <summary>
        /// Worker-thread bounce at a scroll edge. It turns the arrow to match the edge reached:
        /// pointing down (0) at the bottom flips to 180, and 180 at the top flips back. It then
        /// nudges image3 down 10 pixels and back, and reopens the gate through stop.
        /// </summary>
        private void animLayout()
        {
            scrollViewer2.Dispatcher.BeginInvoke(() =>
            {
                if ((int)rotate.Angle == 0 && scrollViewer2.VerticalOffset != 0)
                {
                    Thread t = new Thread(animDownGo);
                    t.Start();
                }
                else if ((int)rotate.Angle == 180 && scrollViewer2.VerticalOffset != scrollViewer2.ScrollableHeight)
                {
                    Thread t = new Thread(animDownUnGo);
                    t.Start();
                }
            });
            Thickness th = new Thickness();
            // A worker thread cannot read the UI element directly, so the current margin is copied
            // on the dispatcher and this thread blocks on the event until that copy is done. This
            // wait only works because the method runs off the UI thread.
            ManualResetEvent read = new ManualResetEvent(false);
            image3.Dispatcher.BeginInvoke(() => { th = image3.Margin; read.Set(); });
            read.WaitOne();
            double start = 0;
            // Bounces from top 20 while a selection is in progress (the margin the tap handlers
            // set) and from 0 otherwise. Each loop runs 11 steps of 10 ms, about 220 ms for the
            // down-and-back.
            if (work1 || work2) { start = 20; }
            for (double i = start; i <= start + 10; i++)
            {
                th.Top = i;
                // Thickness is a struct, so each iteration queues its own copy of the margin and
                // the later changes to th do not affect it.
                Thickness margin = th;
                image3.Dispatcher.BeginInvoke(() => { image3.Margin = margin; });
                Thread.Sleep(10);
            }
            for (double i = start + 10; i >= start; i--)
            {
                th.Top = i;
                Thickness margin = th;
                image3.Dispatcher.BeginInvoke(() => { image3.Margin = margin; });
                Thread.Sleep(10);
            }
            Thread s = new Thread(stop);
            s.Start();
        }
        /// <summary>
        /// stop reopens the bounce gate 50 ms after animLayout; stop2 does the same 200 ms after a
        /// tap has closed it.
        /// </summary>
        private void stop()
        {
            Thread.Sleep(50);
            layout = true;
        }
        private void stop2()
        {
            Thread.Sleep(200);
            layout = true;
        }

        /// <summary>
        /// Leaving the panorama item whose header is "открытка" detaches the edge-bounce handler
        /// and marks it for re-attachment. The handler reads only the first added item.
        /// </summary>
        private void panorama_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (((PanoramaItem)e.AddedItems[0]).Header.ToString() != "открытка")
            {
                scrollViewer2.LayoutUpdated -= new EventHandler(scrollViewer2_LayoutUpdated);
                addEvent = true;
            }
        }

        /// <summary>
        /// The edge handler is attached on the first press in scrollViewer2 after subscription was
        /// cleared, and addEvent prevents a second subscription on later presses.
        /// </summary>
        private void scrollViewer2_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (addEvent)
            {
                scrollViewer2.LayoutUpdated += new EventHandler(scrollViewer2_LayoutUpdated);
                addEvent = false;
            }
        }
    }
}
