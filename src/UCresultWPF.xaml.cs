/*
 * A WPF card for one detected face: it shows the face crop and the camera frame, then fills its
 * labels either from the local face bank or from a cloud server's reply. UpdateDetails fills the
 * images, count, time and camera, and needs _bmpFace set first. On the local path, Recognize
 * matches the face, checks the session and group rules, saves the boxed frame and the face under
 * Program.saveDir, updates the Person and writes an Appear record. After saving, it adds the card
 * to FormMain, plays sound or voice and may send a POST. Recognize sets controls directly, so it
 * must run on this control's thread. On the cloud path, SendFaceToServer posts the face and
 * OnResponse fills the card from the JSON reply.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using TGMTcs;
using Newtonsoft.Json.Linq;

namespace SmartEye.UC
{
    /// <summary>
    /// Interaction logic for UCresultWPF.xaml
    /// </summary>
    public partial class UCresultWPF : UserControl
    {
        /// <summary>
        /// Full camera frame. Recognize draws _rectDraw onto it and, if it is wider than 1920,
        /// replaces it with a resized copy and disposes the original.
        /// </summary>
        public Bitmap _bmpFrame;
        /// <summary>
        /// Face crop. UpdateDetails reads its width and height, and Recognize and SendFaceToServer
        /// encode or save it, so it must be set before any of these calls.
        /// </summary>
        public Bitmap _bmpFace;
        public float Score;

        public System.Windows.Size Size;
        private Grid innerGrid;

        /// <summary>
        /// _facePath and _framePath are relative to Program.saveDir and are set by Recognize.
        /// _similarPath is opened as it is, with no prefix.
        /// </summary>
        public string _facePath = "";
        public string _framePath = "";
        public string _similarPath = "";


        public Person _person;
        public Appear _appear;
        /// <summary>
        /// Drawn onto _bmpFrame in green with thickness 6 just before the frame is saved.
        /// </summary>
        public System.Drawing.Rectangle _rectDraw; // bounding box

        public UCresultWPF()
        {
            InitializeComponent();

            // Get the Grid from the Border's Child
            if (this.Content is Border border)
            {
                // innerGrid stays null unless the content is a Border whose child is a Grid, and
                // SetHighlight then does nothing.
                innerGrid = border.Child as Grid;
            }

            // Add event handlers
            if (FindName("imgFrame") is System.Windows.Controls.Image img)
            {
                img.MouseLeftButtonDown += ImgFrame_MouseLeftButtonDown;
            }
            if (FindName("imgFace") is System.Windows.Controls.Image imgFace)
            {
                imgFace.MouseLeftButtonDown += ImgFace_MouseLeftButtonDown;
            }
        }

        /// <summary>
        /// Runs through the Dispatcher, so any thread may call it. The face is scaled by width when
        /// it is wider than tall, otherwise by height (a square goes by height), with 150 as the
        /// target.
        /// </summary>
        public void UpdateDetails(Bitmap resizedThumb, int count, int cameraId)
        {
            this.Dispatcher.Invoke(() =>
            {
                imgFrame.Source = BitmapToImageSource(resizedThumb);
                Bitmap resizedFace;
                if (_bmpFace.Width > _bmpFace.Height)
                {
                    resizedFace = TGMTimage.ResizeBitmapByWidth(_bmpFace, 150);
                }
                else
                {
                    resizedFace = TGMTimage.ResizeBitmapByHeight(_bmpFace, 150);
                }
                imgFace.Source = BitmapToImageSource(resizedFace);
                    
                // The Image gets the resized pixel size and Stretch.None, so the face is shown at
                // that exact size. resizedFace can be disposed because BitmapToImageSource has
                // already copied it.
                imgFace.Width = resizedFace.Width;
                imgFace.Height = resizedFace.Height;
                resizedFace.Dispose();
                imgFace.Stretch = Stretch.None;
                        
                txtCount.Text = count.ToString();
                // The time shown is when the card is filled, not when the frame was captured.
                txtTime.Text = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                // cameraId counts from zero, so 0 is shown as "Camera 1".
                txtCamera.Text = "Camera " + (cameraId + 1);
            });
        }

        /// <summary>
        /// Copies a GDI+ bitmap into a WPF image by saving it as PNG into memory and decoding it
        /// again. A null bitmap gives null.
        /// </summary>
        private BitmapImage BitmapToImageSource(System.Drawing.Bitmap bitmap)
        {
            if (bitmap == null) return null;

            using (var memory = new System.IO.MemoryStream())
            {
                bitmap.Save(memory, System.Drawing.Imaging.ImageFormat.Png);
                // Rewinds the stream, because Save leaves the position at its end and the decoder
                // would otherwise read nothing.
                memory.Position = 0;

                var bitmapImage = new System.Windows.Media.Imaging.BitmapImage();
                bitmapImage.BeginInit();
                bitmapImage.StreamSource = memory;
                // OnLoad decodes all pixels during EndInit, so the image stays valid after the
                // using block disposes the stream.
                bitmapImage.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
                bitmapImage.EndInit();
                bitmapImage.Freeze(); // to access from different threads

                return bitmapImage;
            }
        }


        private void btn_useAsSample_Click(object sender, RoutedEventArgs e)
        {
            // Adds the current crop to the face bank as a sample for the matched person. It does
            // nothing until both the face and the person are known.
            if (_bmpFace == null || _person == null) return;
            Program.faceBank.AddSampleFace(_person.personID, _bmpFace);
        }

        private void ImgFace_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                // A double-click opens the saved face with the shell's default program, but only
                // once Recognize has written the file.
                if (!File.Exists(Program.saveDir + _facePath)) return;
                System.Diagnostics.Process.Start(Program.saveDir + _facePath);
            }
        }

        private void ImgFrame_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                if (!File.Exists(Program.saveDir + _framePath)) return;
                System.Diagnostics.Process.Start(Program.saveDir + _framePath);
            }
        }

        private void lbl_personID_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                ShowPopupPerson();
            }
        }

        private void lbl_percent_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Uses _similarPath without the saveDir prefix, unlike the face and frame handlers.
            if (e.ClickCount == 2 && File.Exists(_similarPath))
            {
                System.Diagnostics.Process.Start(_similarPath);
            }
        }

        /// <summary>
        /// Matches the face, updates the card, saves the face and the boxed frame, logs the visit,
        /// then plays sounds and sends the POST. An early return skips all saving.
        /// </summary>
        public void Recognize()
        {
            // The busy flag is released right after matching, so the next face can be matched
            // while this card still saves files.
            if (_bmpFace == null) return;

            // nhan dien
            Facial f = Program.faceBank.Recognize(_bmpFace, true, Program.autoAddNew);
            // cho xử lý khuôn mặt tiếp theo
            Program.isFaceBankBusy.Set(false);
            _similarPath = f.similarPath;
            // An empty personID means no match result. The error is shown and nothing is saved or
            // added.
            if (f.personID == "")
            {
                FormMain.GetInstance().PrintError(f.error, 2000);
                return;
            }

            // A score under Program.percent is dropped unless autoAddNew is on. In that case the
            // card is marked in red as a new visitor and saving goes on. Example: a score of 62
            // against a threshold of 70 takes this branch.
            if (f.percent < Program.percent)
            {
                if (!Program.autoAddNew) return;
                lbl_fullName.Text = "Khách mới";
                lbl_personID.Foreground = lbl_fullName.Foreground = lbl_percent.Foreground = new SolidColorBrush(Colors.Red);
            }

            lbl_personID.Text = f.personID ?? "";
            lbl_percent.Text = string.Format("{0}%", f.percent);

            #region get person

            // lay thong tin nguoi
            _person = PersonMgr.GetPerson(f.personID);
            // A person missing from PersonMgr gets a new Person that holds only the ID, which is
            // saved further down.
            if (_person != null)
            {
                lbl_fullName.Text = _person.fullName;

                // kiem tra trong phien
                if (_person.lastAppear != DateTime.MinValue)
                {
                    // Session check in whole seconds. Example: last seen 40 s ago with
                    // Program.session = 60 returns here, so no files are written and the card is
                    // not added. DateTime.MinValue means never seen.
                    int elapsed = (int)DateTime.Now.Subtract(_person.lastAppear).TotalSeconds;
                    if (elapsed < Program.session)
                    {
                        // ko lay mau
                        FormMain.GetInstance().PrintMessage($"{_person.personID} - {_person.fullName}: bỏ qua vì đã lưu {elapsed} giây trước");
                        return;
                    }
                }

                // nhom 
                PersonGroup pg = PersonGroupMgr.GetPersonGroup(_person.personGroup_id);
                // Group rules: ignore drops the visit, warning plays the group's sound file if it
                // exists, and a color string paints the card's background.
                if (pg != null)
                {
                    // bo qua ko luu
                    if (pg.ignore)
                    {
                        FormMain.GetInstance().PrintMessage(_person.personID + " - " + _person.fullName + ": bỏ qua vì thuộc nhóm " + pg.name);
                        return;
                    }

                    lbl_group.Text = "Nhóm: " + pg.name;

                    // canh bao
                    if (pg.warning)
                    {
                        if (!string.IsNullOrEmpty(pg.soundPath) && File.Exists(pg.soundPath))
                        {
                            TGMTsound.PlaySoundAsync(pg.soundPath);
                        }
                    }

                    if (pg.color != null && pg.color != "")
                    {
                        // BrushConverter parses names or hex strings. A string it cannot parse
                        // throws out of Recognize before anything is saved.
                        System.Windows.Media.Brush selectedColor = (System.Windows.Media.Brush)new BrushConverter().ConvertFrom(pg.color);
                        borderRoot.Background = selectedColor;
                        gridRoot.Background = selectedColor;
                    }
                }
            }
            else
            {
                _person = new Person();
                _person.personID = f.personID;
            }
            #endregion get person

            #region save image

            // luu hinh
            Directory.CreateDirectory(Program.saveDir + f.personID);
            // CreateDirectory also creates missing parents and does nothing for folders that
            // already exist.
            Directory.CreateDirectory(Program.saveDir + f.personID + "\\appear");

            DateTime date = DateTime.Now;
            // One timestamp, with milliseconds, names both files, so a frame and its face pair up
            // by name.
            string filename = date.ToString("yyyy-MM-dd-HH-mm-ss.fff");

            _framePath = f.personID + "\\appear\\" + filename + "_frame.jpg";

            // save bmpFrame with draw rectangle
            TGMTdraw.DrawRectangle(_bmpFrame, _rectDraw, System.Drawing.Color.Green, false, 6);
            // The box is drawn before resizing, so it is in the saved image. The field then refers
            // to the new bitmap.
            if (_bmpFrame.Width > 1920)
            {
                Bitmap bmpFull = _bmpFrame;
                _bmpFrame = TGMTimage.ResizeBitmapByWidth(_bmpFrame, 1920);
                bmpFull.Dispose();
            }
            _bmpFrame.Save(Program.saveDir + _framePath, ImageFormat.Jpeg);

            // save face
            _facePath = f.personID + "\\appear\\" + filename + "_face.jpg";
            
            _bmpFace.Save(Program.saveDir + _facePath, ImageFormat.Jpeg);

            // update person
            _person.lastAppear = date;
            // The avatar is replaced when there is none, when its file is gone, or when the score
            // reaches percentAddSample.
            if (_person.avatar == "" || !File.Exists(Program.saveDir + _person.avatar) || f.percent >= Program.percentAddSample)
                _person.avatar = _facePath;

            // count and lastAppear are persisted together by Save, and lastAppear feeds the next
            // session check.
            _person.count++;
            _person.Save();

            // appear object
            Appear appear = new Appear();
            appear.personID = _person.personID;
            appear.fullName = _person.fullName;
            appear.imagePath = _facePath;
            appear.framePath = _framePath;
            appear.percent = f.percent;
            appear.timeAppear = date;
            appear.elapsed = f.elapsedMilisecond;
            appear.Save();
            #endregion save image

            // The card reaches the main form only after saving, so each early return above leaves
            // it out.
            FormMain.GetInstance().AddItem(this);

            #region sound
            if (Program.enableSound)
            {
                // This repeats the threshold test, so the new-visitor sound only plays when
                // autoAddNew let a low score through.
                if (f.percent < Program.percent)
                    TGMTsound.PlaySoundAsync(Program.sound_newAppear);
                else
                    TGMTsound.PlaySoundAsync(Program.sound_existAppear);
            }

            if (Program.enableVoice)
            {
                if (_person.fullName != "Khách mới")
                {
                    TTS.GetInstance().PlayTtsAsync(_person.fullName);
                }
                else
                    TTS.GetInstance().PlayTtsAsync("Quý khách");
            }
            #endregion sound

            // The POST carries the relative image paths stored in the Appear record.
            if (Program.enablePOSTrequest)
            {
                SendPOSTrequest(appear);
            }
        }


        /// <summary>
        /// Shows a gray cloud, posts the Base64 face with the cloud credentials to Program.url, and
        /// lets OnResponse show the result.
        /// </summary>
        public void SendFaceToServer()
        {
            // dang gui
            this.Dispatcher.Invoke(() => { imgCloud.Source = BitmapToImageSource(Properties.Resources.cloud_gray); imgCloud.Visibility = Visibility.Visible; });

            // gui nhan dien toi sever
            string base64 = _bmpFace.ImageToBase64();
            var values = new Dictionary<string, string>
            {
                { "imageBase64", base64 },
                { "email", Program.emailCloud },
                { "secretkey", Program.secretKey },
                { "timeAppear", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")},
            };
            try
            {
                string api = "/api/appear/add";
                TGMTonline.SendPOSTrequest(Program.url + api, values, OnResponse);
            }
            catch (Exception e)
            {
                FormMain.GetInstance().PrintError(e.Message);
            }
        }
        /// <summary>
        /// A 200 reply turns the cloud green. The labels change only if person_id, fullName and
        /// percent are all non-empty. A parse error is ignored, leaving just the green cloud.
        /// </summary>
        private void OnResponse(int statusCode, string response)
        {
            this.Dispatcher.Invoke(() =>
            {
                if (statusCode == 200)
                {
                    imgCloud.Source = BitmapToImageSource(Properties.Resources.cloud_green);

                    try
                    {
                        JObject json = JObject.Parse(response);
                        string personId = json["person_id"]?.ToString();
                        string fullName = json["fullName"]?.ToString();
                        string percent = json["percent"]?.ToString();
                        string elapsed = json["elapsed"]?.ToString();
                        // timeAppear.$date is read as Unix milliseconds. If it is missing, 0 is
                        // used, which shows the epoch.
                        long? time = json["timeAppear"]?["$date"]?.Value<long>();
                        if (string.IsNullOrEmpty(personId) || string.IsNullOrEmpty(fullName) || string.IsNullOrEmpty(percent))
                            return;
                        lbl_personID.Text = personId;
                        lbl_fullName.Text = fullName;
                        lbl_percent.Text = percent + "%";
                        txtTime.Text = DateTimeOffset.FromUnixTimeMilliseconds(time ?? 0).ToLocalTime().ToString("dd/MM/yyyy HH:mm:ss");

                        // Only a complete reply adds the card to the main form. _person stays
                        // unset on this path.
                        FormMain.GetInstance().AddItem(this);

                        if (Program.enableVoice)
                        {
                            if (fullName != "Khách mới")
                                TTS.GetInstance().PlayTtsAsync(fullName);
                            else
                                TTS.GetInstance().PlayTtsAsync("Quý khách");
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                else
                {
                    imgCloud.Source = BitmapToImageSource(Properties.Resources.cloud_red);
                }
            });
        }
        

        /// <summary>
        /// Sends every Appear field as a string, with the POST credentials, to Program.postURL.
        /// OnResponsePOST reports the status on the main form.
        /// </summary>
        private void SendPOSTrequest(Appear appear)
        {
            var values = new Dictionary<string, string>
            {
                { "personID", appear.personID },
                { "fullName", appear.fullName },
                { "imagePath", appear.imagePath },
                { "framePath", appear.framePath },
                { "percent", appear.percent.ToString() },
                { "timeAppear", appear.timeAppear.ToString("yyyy-MM-dd HH:mm:ss") },
                { "elapsed", appear.elapsed.ToString() },

                { "email", Program.postEmail },
                { "secretkey", Program.postSecret },
            };
            try
            {
                TGMTonline.SendPOSTrequest(Program.postURL, values, OnResponsePOST);
            }
            catch (Exception e)
            {
                FormMain.GetInstance().PrintError(e.Message);
            }
        }
        private void OnResponsePOST(int statusCode, string response)
        {
            this.Dispatcher.Invoke(() =>
            {
                if (statusCode == 200)
                {
                    FormMain.GetInstance().PrintSuccess("POST request successful.");
                }
                else
                {
                    FormMain.GetInstance().PrintError($"POST request failed with status code: {statusCode}");
                }
            });
        }

        public void SetHighlight(bool highlight)
        {
            this.Dispatcher.Invoke(() =>
            {
                // Only set background color on inner grid
                if (innerGrid != null)
                {
                    // Only the inner grid changes: yellow when highlighted, otherwise the light
                    // blue-gray (232, 240, 250).
                    innerGrid.Background = highlight ? new SolidColorBrush(Colors.Yellow) : new SolidColorBrush(System.Windows.Media.Color.FromRgb(232, 240, 250));
                }
            });
        }


        #region popup person

        private void ShowPopupPerson()
        {
            // On OK the person is loaded again from PersonMgr, so changes made in the popup show
            // here and on every card for this person. A card filled by the server has no person.
            if (_person == null) return;
            if (PopupPerson.GetInstance().ShowDialog(_person) == System.Windows.Forms.DialogResult.OK)
            {
                // update person tren form appear
                _person = PersonMgr.GetPerson(_person.personID);
                lbl_fullName.Text = _person.fullName;

                // update tren form main, neu co
                FormMain.GetInstance().UpdateAllPersonItems(_person.personID);
            }
        }

        /// <summary>
        /// Runs through the Dispatcher. It acts only when this card already holds a person with the
        /// same ID, and it then replaces the reference and refreshes the name and ID labels.
        /// </summary>
        public void UpdatePersonDisplay(Person person)
        {
            this.Dispatcher.Invoke(() =>
            {
                if (_person != null && _person.personID == person.personID)
                {
                    _person = person;
                    lbl_fullName.Text = person.fullName;
                    lbl_personID.Text = person.personID;
                }
            });
        }
        #endregion popup person
    }
}
