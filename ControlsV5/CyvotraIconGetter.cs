/*
 * Loads user avatar images into controls' BackgroundImage by queuing requests and downloading them
 * off the UI thread. SetUserIcon either applies a cached image at once or queues the control with
 * a username. A 300 ms timer on each instance takes one queued entry per tick, and ProcessUserIcon
 * either serves it from the cache or starts a BackgroundWorker whose GetUserIcon downloads the
 * image. On completion, SetIconToControl sets the image (or a placeholder on failure), passes it
 * to queued entries for the same user at the queue front, and caches it. The queue, the cache and
 * the locks are static, so all instances share them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using ControlsV5.Properties;
using Eleven.Common.Extensions;

namespace ControlsV5
{
    public class CyvotraIconGetter : Component
    {
        #region Constructors
        static CyvotraIconGetter()
        {
            // Clones the resource bitmap into a private copy, which is the shared placeholder
            // shown whenever a download is cancelled or fails.
            Rectangle noIconRectangle = new Rectangle(new Point(0, 0), Resources.noIconCommunity.Size);

            NoIconImage = Resources.noIconCommunity
                .Clone(noIconRectangle, Resources.noIconCommunity.PixelFormat);

            _userIconsCache = new Dictionary<string, Image>();
            _userIconsQueue = new Queue<UserIconsQueueElem>();
        }

        /// <summary>
        /// Each instance owns its own timer, but all timers drain the same static queue, so two
        /// instances dequeue about twice as often.
        /// </summary>
        public CyvotraIconGetter()
        {
            InitializeComponent();
        }

        public CyvotraIconGetter(IContainer container)
        {
            // Adding the component to the container lets the container dispose it, which in turn
            // disposes the timer.
            container.Add(this);

            InitializeComponent();
        }
        #endregion Constructors

        #region Methods
        public void SetUserIcon(string username, Control iconControl)
        {
            lock (_userIconsQueue)
            {
                // The shortcut is taken only while nothing is queued; an older entry still waiting
                // for this control would otherwise overwrite the image when it is processed.
                if (_userIconsCache.ContainsKey(username) && _userIconsQueue.Count == 0)
                {
                    iconControl.BackgroundImage = _userIconsCache[username];
                    return;
                }

                // A control already in the queue has its username replaced rather than getting a
                // second entry, so it keeps its place and only the latest request is served;
                // asking for A and then B on one control before a tick leaves a single entry for
                // B.
                UserIconsQueueElem queueElem = _userIconsQueue.FirstOrDefault(elem => elem.Control == iconControl);

                if (queueElem != null)
                {
                    queueElem.Username = username;
                }
                else
                {
                    _userIconsQueue.Enqueue(new UserIconsQueueElem(username, iconControl));
                }
            }
        }
        #endregion Methods

        #region Implementation
        /// <summary>
        /// Downloads the image at the address passed as the worker argument.
        /// </summary>
        /// <param name="sender">The background worker.</param>
        /// <param name="args">The worker arguments; the argument is the image address.</param>
        private static void GetUserIcon(object sender, DoWorkEventArgs args)
        {
            // LockObj is shared by all workers, so at most one download runs at a time even when
            // several workers have been started.
            lock (LockObj)
            {
                string url = args.Argument as string;

                if (string.IsNullOrEmpty(url))
                {
                    args.Cancel = true;
                    return;
                }

                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);

                HttpWebResponse response;
                try
                {
                    response = (HttpWebResponse)request.GetResponse();
                }
                catch (Exception e)
                {
                    (e as WebException)?.Response?.Close();
                    args.Cancel = true;
                    return;
                }

                // Only OK, 301 and 302 responses whose content type starts with image/ are
                // decoded; anything else falls through to be closed and cancelled.
                if ((response.StatusCode == HttpStatusCode.OK || response.StatusCode == HttpStatusCode.MovedPermanently || response.StatusCode == HttpStatusCode.Found)
                    && response.ContentType.StartsWith("image/", StringComparison.OrdinalIgnoreCase))
                {
                    // A decode failure in Image.FromStream is caught and ends in cancellation,
                    // like any rejected response.
                    try
                    {
                        using (var imageStream = response.GetResponseStream())
                        {
                            // The image reads its stream for its whole life, so it gets a copy in
                            // memory.
                            var memory = new MemoryStream();
                            imageStream?.CopyTo(memory);
                            args.Result = imageStream == null ? null : Image.FromStream(memory);
                        }

                        return;
                    }
                    catch (Exception)
                    {
                    }
                }

                response.Close();
                args.Cancel = true;
            }
        }

        /// <summary>
        /// A cached username is applied at once without a download; otherwise a worker is started
        /// whose completion handler applies the result.
        /// </summary>
        private static void ProcessUserIcon(UserIconsQueueElem element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            lock (_userIconsQueue)
            {
                if (_userIconsCache.ContainsKey(element.Username))
                {
                    SetIconToControl(element, _userIconsCache[element.Username]);
                    return;
                }
            }

            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += GetUserIcon;
            worker.RunWorkerCompleted += (sender, args) =>
            {
                // Cancelled must be checked first, because reading Result of a cancelled worker
                // throws InvalidOperationException.
                if (args.Cancelled)
                {
                    SetIconToControl(element, null);
                    return;
                }

                //ответ мы пытаемся преобразовать в Image, результат может быть null
                Image image = args.Result as Image;
                if (image != null)
                {
                    lock (_userIconsQueue)
                    {
                        // Another download for the same user may have finished first, and
                        // Dictionary.Add throws on a duplicate key.
                        if (!_userIconsCache.ContainsKey(element.Username))
                        {
                            _userIconsCache.Add(element.Username, image);
                        }
                    }
                }

                SetIconToControl(element, image);
            };
            // The URL is the AvatarUrlFormat app setting with {0} replaced by the username, or a
            // built-in format when the setting is absent.
            worker.RunWorkerAsync(string.Format(System.Configuration.ConfigurationManager.AppSettings["AvatarUrlFormat"] ?? @"http://avatars.example/uImgs/{0}.png", element.Username));
        }

        private static void SetIconToControl(UserIconsQueueElem queueElem, Image downloadedImage)
        {
            // A failed download shows the placeholder but is neither cached nor shared with queued
            // entries, so a later request for that user tries again.
            if (downloadedImage == null)
            {
                queueElem.Control.BackgroundImage = NoIconImage;
                return;
            }
            //устанавливаем результат в контрол
            queueElem.Control.BackgroundImage = downloadedImage;

            //смотрим, есть ли в очереди запрос иконки для того же пользователя.
            //если есть - ставим найденное для него.
            lock (_userIconsQueue)
            {
                // Only the unbroken run of entries for this user at the front is served; for a
                // queue of A, A, B, A, the first two A controls get the image, and B and the last
                // A stay queued, with the last A later served from the cache.
                while (_userIconsQueue.Count > 0 && _userIconsQueue.Peek().Username == queueElem.Username)
                {
                    //выбираем все подряд 
                    var dequeued = _userIconsQueue.Dequeue();
                    dequeued.Control.BackgroundImage = downloadedImage;
                }

                if (!_userIconsCache.ContainsKey(queueElem.Username))
                {
                    _userIconsCache.Add(queueElem.Username, downloadedImage);
                }
            }
        }

        /// <summary>
        /// Each tick takes at most one entry, so at 300 ms ten queued controls for different users
        /// need about three seconds before all are dispatched.
        /// </summary>
        private void CheckUserIconsQueue(object sender, EventArgs e)
        {
            // In the designer no requests are made, and the queue is left untouched.
            if (DesignMode)
            {
                return;
            }

            UserIconsQueueElem queueElem;

            lock (_userIconsQueue)
            {
                if (_userIconsQueue.Count == 0)
                {
                    return;
                }

                queueElem = _userIconsQueue.Dequeue();
            }

            // Any exception from processing is swallowed, so the entry is dropped and the timer
            // keeps polling.
            try
            {
                ProcessUserIcon(queueElem);
            }
            catch (Exception)
            {
            }
        }
        #endregion Implementation

        #region Component Designer generated code
        /// <summary>
        /// Disposing the container releases the timer; the static queue and cache outlive the
        /// instance.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (_components != null))
            {
                _components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The Windows Forms timer is created enabled, so polling starts when the constructor
        /// finishes and its ticks run on the UI thread.
        /// </summary>
        private void InitializeComponent()
        {
            _components = new System.ComponentModel.Container();

            _mainTimer = new Timer(_components) { Enabled = true, Interval = 300 };
            _mainTimer.Tick += CheckUserIconsQueue;
        }
        #endregion Component Designer generated code

        #region Nested class
        /// <summary>
        /// Pairs a control with the username whose icon it should get; the control is fixed, while
        /// SetUserIcon may change the username as the entry waits.
        /// </summary>
        private class UserIconsQueueElem
        {
            private string _username;
            private Control _control;

            internal UserIconsQueueElem(string username, Control control)
            {
                // The constructor rejects empty usernames, whereas the Username setter only
                // rejects null.
                if (string.IsNullOrEmpty(username))
                {
                    throw new ArgumentNullException("username");
                }
                if (control == null)
                {
                    throw new ArgumentNullException("control");
                }

                Username = username;
                Control = control;
            }

            internal Control Control { get { return _control; } private set { _control = value; } }
            internal string Username { get { return _username; } set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                _username = value;
            } }
        }
        #endregion Nested class

        #region Fields
        /// <summary>
        /// Serializes the body of GetUserIcon across all workers of all instances.
        /// </summary>
        private static readonly object LockObj = new object();

        private static readonly Image NoIconImage;
        /// <summary>
        /// Keyed by username; the code only adds entries, so images stay cached for the life of the
        /// process, guarded by locking _userIconsQueue.
        /// </summary>
        private static readonly Dictionary<string, Image> _userIconsCache;
        /// <summary>
        /// Also serves as the lock object for both the queue and the cache.
        /// </summary>
        private static readonly Queue<UserIconsQueueElem> _userIconsQueue;

        private System.ComponentModel.IContainer _components;
        private Timer _mainTimer = null;
        #endregion Fields
    }
}
