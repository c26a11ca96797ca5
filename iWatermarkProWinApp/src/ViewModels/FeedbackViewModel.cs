/*
 * Backs a feedback form. A FeedbackModel holds the user's name, e-mail, comments and opt-in flags,
 * and two commands act on it. One opens the support site's ticket list in the browser. The other
 * builds a ticket on a worker thread from the comments plus optional system details, app settings
 * and the last selected watermark file, then submits it through the Freshdesk client. Both
 * commands stay disabled until the name and e-mail pass a light check, and failures in either
 * action are logged rather than thrown.
 */
using Freshdesk;
using iWatermarkProWinApp.Models;
using iWatermarkProWinApp.ViewModels;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace iWatermarkProWinApp.ViewModels
{
    class FeedbackViewModel : BaseViewModel
    {
        #region Fields
        #region Private
        /// <summary>
        /// Replaced only through the Feedback property so bindings are notified; both command
        /// checks read whichever model is current when they run.
        /// </summary>
        private FeedbackModel _feedback;


        #endregion Private

        #endregion Fields

        #region Propeties
        #region Public
        /// <summary>
        /// Gets or sets the feedback.
        /// </summary>
        /// <value>
        /// The feedback.
        /// </value>
        public FeedbackModel Feedback
        {
            get { return _feedback; }
            set
            {
                // Assigning the same model returns early, so no change notification is raised for
                // it.
                if (object.Equals(_feedback, value))
                {
                    return;
                }
                _feedback = value;
                OnPropertyChanged(() => Feedback);
            }
        }

        #endregion
        #region Commands
        private ICommand _seeExistingTicketsCommand;

        /// <summary>
        /// Gets or sets the see existing tickets command.
        /// </summary>
        /// <value>
        /// The see existing tickets command.
        /// </value>
        public ICommand SeeExistingTicketsCommand
        {
            get => _seeExistingTicketsCommand;
            set
            {
                if (object.Equals(_seeExistingTicketsCommand, value))
                {
                    return;
                }
                _seeExistingTicketsCommand = value;
                OnPropertyChanged(() => SeeExistingTicketsCommand);
            }
        }
        private ICommand _openTicketsCommand;
        /// <summary>
        /// Gets or sets the open tickets command.
        /// </summary>
        /// <value>
        /// The open tickets command.
        /// </value>
        public ICommand OpenTicketsCommand
        {
            get => _openTicketsCommand;
            set
            {
                if (object.Equals(_openTicketsCommand, value))
                {
                    return;
                }
                _openTicketsCommand = value;
                OnPropertyChanged(() => OpenTicketsCommand);
            }
        }
        #endregion Commands
        #endregion Properties

        #region Constructor
        public FeedbackViewModel()
        {
            System.Diagnostics.Trace.WriteLine("ctor FeedbackViewModel called");
            // The model must exist before the commands are queried, because both CanExecute checks
            // dereference Feedback directly.
            Feedback = new FeedbackModel();
            SeeExistingTicketsCommand = new BaseCommand(ExecuteSeeExistingTicketsCommand,
                (obj) =>
                {
                    if (String.IsNullOrWhiteSpace(Feedback.UserName) || !Feedback.EMail.Contains('@') || !Feedback.EMail.Contains('.'))
                    {
                        return false;
                    }
                    return true;
                }
                );

            // Sending also needs a comment: a ticket without one would carry no feedback.
            OpenTicketsCommand = new BaseCommand(ExecuteOpenTicketsCommand,
                (obj) =>
                {
                    if (String.IsNullOrWhiteSpace(Feedback.UserName) || !Feedback.EMail.Contains('@') || !Feedback.EMail.Contains('.') || String.IsNullOrWhiteSpace(Feedback.Comments))
                    {
                        return false;
                    }
                    return true;
                }
                );

        }
        #endregion Constructor

        private void ExecuteSeeExistingTicketsCommand(object obj)
        {
            try
            {
                // The support desk's page of the user's tickets, in the default browser.
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo
                {
                    FileName = globalDefines.Freshdesk_URL + "/support/tickets",
                    UseShellExecute = true
                });
            }
            catch (Exception ex)
            {
                LogManager.GetInstance().GoLogMessage("Error details: " + ex.Message, globalDefines.pLogStatus.WRITE_GENERAL_LOG, true);
            }
        }

        /// <summary>
        /// Runs SendTicket on a thread-pool thread so the window stays responsive during the
        /// network call; SendTicket catches its own exceptions, so the awaited task does not fault.
        /// </summary>
        private async void ExecuteOpenTicketsCommand(object obj)
        {
            await Task.Run(() =>
                    {
                        SendTicket();
                    });
        }

        private void SendTicket()
        {
            try
            {
                // Both parts stay empty unless their opt-in flag is set, so an unchecked option
                // adds only blank lines to the description.
                string systemDetails = string.Empty;
                string appSettings = string.Empty;
                if (Feedback.IsOSDetails)
                {
                    SystemInfoModel infos = new SystemInfoModel();
                    infos.SystemInfoList = iWatermarkPro.GetSystemInformation();
                    // Keeps seven entries by comparing each Name with a localized resource label
                    // in the current culture; matches become "Name  Value" lines in list order,
                    // not in the order of these checks, and other entries are dropped.
                    foreach (var info in infos.SystemInfoList)
                    {
                        if (info.Name.Equals(MainWindow.main.gResx.GetString("OS", Thread.CurrentThread.CurrentCulture)))
                        {
                            systemDetails = systemDetails + info.Name + "  " + info.Value;
                            systemDetails = systemDetails + Environment.NewLine;
                        }
                        if (info.Name.Equals(MainWindow.main.gResx.GetString("OSPlatoform", Thread.CurrentThread.CurrentCulture)))
                        {
                            systemDetails = systemDetails + info.Name + "  " + info.Value;
                            systemDetails = systemDetails + Environment.NewLine;
                        }
                        if (info.Name.Equals(MainWindow.main.gResx.GetString("OSVersion", Thread.CurrentThread.CurrentCulture)))
                        {
                            systemDetails = systemDetails + info.Name + "  " + info.Value;
                            systemDetails = systemDetails + Environment.NewLine;
                        }
                        if (info.Name.Equals(MainWindow.main.gResx.GetString("CPU", Thread.CurrentThread.CurrentCulture)))
                        {
                            systemDetails = systemDetails + info.Name + "  " + info.Value;
                            systemDetails = systemDetails + Environment.NewLine;
                        }
                        if (info.Name.Equals(MainWindow.main.gResx.GetString("GPU", Thread.CurrentThread.CurrentCulture)))
                        {
                            systemDetails = systemDetails + info.Name + "  " + info.Value;
                            systemDetails = systemDetails + Environment.NewLine;
                        }
                        if (info.Name.Equals(MainWindow.main.gResx.GetString("PrimaryMemory", Thread.CurrentThread.CurrentCulture)))
                        {
                            systemDetails = systemDetails + info.Name + "  " + info.Value;
                            systemDetails = systemDetails + Environment.NewLine;
                        }
                        if (info.Name.Equals(MainWindow.main.gResx.GetString("PhysicalMemory", Thread.CurrentThread.CurrentCulture)))
                        {
                            systemDetails = systemDetails + info.Name + "  " + info.Value;
                            systemDetails = systemDetails + Environment.NewLine;
                        }
                    }
                }
                // Lists the registration flag and four feature toggles as "Label:  value" lines,
                // read from global state and the main view model at the moment of sending.
                if (Feedback.IsAppSettings)
                {
                    // The watermark type comes from the last selected watermark, if one is selected.
                    appSettings = "Registered User:  " + globalDefines.isRegistered.ToString() + Environment.NewLine +
                        "Filtering Enabled:  " + iWatermarkPro.mainViewModel.IsFilterEnabled.ToString() + Environment.NewLine +
                        "Renaming Enabled:  " + iWatermarkPro.mainViewModel.IsRenameEnabled.ToString() + Environment.NewLine +
                        "Resize Enabled:  " + iWatermarkPro.mainViewModel.IsResizeEnabled.ToString() + Environment.NewLine +
                        "Thumbnails Enabled:  " + iWatermarkPro.mainViewModel.IsThumbnailsEnabled.ToString() + Environment.NewLine +
                        (iWatermarkPro.SelectedWatermarks.Count == 0 ? string.Empty :
                        "Watermark Type:" + iWatermarkPro.SelectedWatermarks.Last().Type.ToString() + Environment.NewLine);
                }
                // Layout is comments, a blank line, system details, a newline, app settings, a
                // newline. With both options off and comments "Hi", the text is "Hi" followed by
                // four newlines.
                string description = Feedback.Comments + Environment.NewLine + Environment.NewLine +
                    systemDetails + Environment.NewLine + appSettings + Environment.NewLine;



                // A new client is built for each send from the stored key and base URL; the same
                // base URL also serves the ticket list page opened above.
                FreshdeskService freshdeskService = new FreshdeskService(globalDefines.Freshdesk_Key, new Uri(globalDefines.Freshdesk_URL));

                // Status and Priority are fixed at 1, the reply address is whatever the user
                // typed, and the subject comes from global settings.
                CreateTicketInfo cti = new CreateTicketInfo
                {
                    Description = description,
                    Email = Feedback.EMail,
                    Status = 1,
                    Priority = 1,
                    Subject = globalDefines.Freshdesk_Subject
                };

                // CCEmails is empty and tags come from global settings; the same request object
                // goes out by either branch below.
                CreateTicketRequest request = new CreateTicketRequest
                {
                    TicketInfo = cti,
                    CCEmails = string.Empty,
                    Options = new CreateTicketOptions
                    {
                        Tags = globalDefines.Freshdesk_Tags
                    }
                };

                // Attaching needs both the opt-in flag and at least one selected watermark; with
                // the flag set but nothing selected, the else branch sends the ticket without an
                // attachment.
                if (Feedback.IsCurrentWatermark && iWatermarkPro.SelectedWatermarks.Count > 0)
                {
                    List<Attachment> attachments = new List<Attachment>();
                    // Reads the file of the last selected watermark; if opening it throws, control
                    // jumps to the catch and nothing is submitted.
                    string full_path = iWatermarkPro.SelectedWatermarks.LastOrDefault().WatermarkFileFullPath;
                    using (StreamReader reader = new StreamReader(full_path))
                    {
                        Attachment attachment = new Attachment();
                        // The stream is rewound and handed over as is, and the upload runs inside
                        // the using block, because leaving the block would dispose the stream
                        // before the client reads it.
                        reader.BaseStream.Position = 0;
                        attachment.Content = reader.BaseStream;
                        attachment.FileName = Path.GetFileName(full_path);
                        attachments.Add(attachment);
                        freshdeskService.CreateTicketWithAttachment(request, attachments.AsEnumerable());
                    }
                }
                else
                {
                    // Only this branch shows the thank-you box, after CreateTicket returns; an
                    // exception from the call skips it.
                    freshdeskService.CreateTicket(request);

                    MessageBox.Show("Thanks for your feedback about iWatermark Pro 2", globalDefines.iWatermarkProMessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }
            catch (Exception ex)
            {
                // Errors from gathering details, reading the file or submitting are logged with
                // their message and not rethrown, so the user is shown nothing.
                LogManager.GetInstance().GoLogMessage("Error details: " + ex.Message, globalDefines.pLogStatus.WRITE_GENERAL_LOG, true);
            }
        }
    }
}
