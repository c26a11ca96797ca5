/*
 * Backs the registration window. It loads the saved license details from PersistentProps into a
 * RegisterModel and exposes commands for the buttons: validate and save an offline registration
 * key, clear that key, activate or deactivate a key through MainWindow.lemonSqueezyClient, and
 * open the purchase, support and account pages. Results are written back to PersistentProps and
 * saved, mirrored into globalDefines.isRegistered, and announced to other views through the shared
 * Prism event aggregator. Both unregister commands share one click counter on the model and act
 * only once it reaches seven. Each new instance replaces the previous instance's subscription to
 * RegisterPageDeactivateMessageEvent, so only the newest view model resets its fields when a
 * deactivation is published.
 */
using iWatermarkPro.Core;
using iWatermarkProWinApp.Models;
using Prism.Events;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;

namespace iWatermarkProWinApp.ViewModels
{
    /// <summary>
    /// Holds no license state of its own beyond Register. Everything persistent goes through
    /// PersistentProps, and the commands are built once in the constructor and never replaced
    /// afterwards.
    /// </summary>
    internal class RegisterViewModel : BaseViewModel
    {
        /// <summary>
        /// Shared by all instances, so events published here reach every subscriber that uses the
        /// same aggregator from EventAggregatorManager.
        /// </summary>
        private static readonly IEventAggregator _eventAgreegator = EventAggregatorManager.Get();
        /// <summary>
        /// Static so it outlives a single instance. The constructor uses it to drop the previous
        /// instance's OnDeactivate handler before subscribing the new one, which keeps exactly one
        /// handler registered however often the window is opened.
        /// </summary>
        private static SubscriptionToken? _eventSubscriptionToken = null;
        private static SubscriptionToken _resetAllEventSubscriptionToken = null;
        /// <summary>
        /// Builds the model from saved values, wires every command with its execute and can-execute
        /// logic, and subscribes to deactivation events last, once Register is already set for
        /// OnDeactivate to use.
        /// </summary>
        public RegisterViewModel()
        {
            Trace.WriteLine("ctor RegisterViewModel called");

            // Seeding from PersistentProps makes the form show any earlier registration or
            // activation. The click counter starts at zero for each new view model, so unregister
            // clicks do not carry over between window openings.
            this.Register = new RegisterModel()
            {
                FullName = PersistentProps.LicenseeFullName,
                EmailAddress = PersistentProps.LicenseeEmail,
                RegistrationKey = PersistentProps.LicenseRegistrationKey,
                LemonFullName = PersistentProps.LemonFullName,
                LemonEmailAddress = PersistentProps.LemonEmailAddress,
                LemonRegistrationKey = PersistentProps.LemonRegisterationKey,
                UnRegisterClickCounter = 0
            };


            // Make Activate button text "Activate" or "Deactivate"
            if (PersistentProps.IsActivated)
            {
                this.Register.ActivateText = "Deactivate";
            }
            else
            {
                this.Register.ActivateText = "Activate";
            }

            // Purchase Online Button Command
            PurchaseOnlineCommand = new BaseCommand(obj =>
            {
                // Opens the page by passing the URL as the argument to
                // globalDefines.WindowsExplorerApp rather than starting the URL directly.
                Process.Start(globalDefines.WindowsExplorerApp, globalDefines.purchaseOnlineURL);
            },
            (obj) => true);

            // Register Button Command
            RegisterCommand = new BaseCommand(obj =>
            {
                // The key is checked against the entered name and email together, so a key that
                // passes for one name and email can fail for another.
                if (registerKey.ValidateWinRegistrationKey(Register.FullName, Register.EmailAddress, Register.RegistrationKey))
                {
                    // Save to resource
                    PersistentProps.LicenseeFullName = PersistentProps.Name = Register.FullName;
                    // Both the Licensee* fields and the general Name/Email fields receive the
                    // entered values in one chained assignment.
                    PersistentProps.LicenseeEmail = PersistentProps.Email = Register.EmailAddress;
                    PersistentProps.LicenseRegistrationKey = Register.RegistrationKey;
                    // Until Save runs, the new values exist only in memory.
                    PersistentProps.Save();
                    // This global flag drives UnRegisterCommand's can-execute check, so the
                    // unregister button becomes enabled only after a successful registration.
                    globalDefines.isRegistered = true;

                    // Publish event
                    _eventAgreegator.GetEvent<ApplicationMessageEvent>().Publish(new ApplicationMessageEventPayload()
                    {
                        Type = ApplicationMessageTypes.UpdateRegisterLabel,
                        Message = string.Empty
                    });


                    // Shown only after the key is saved and the label update is published, so the
                    // main window's label has already changed when the user sees this message.
                    MessageBox.Show(globalDefines.RegisteredLabelMessage, globalDefines.iWatermarkProMessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Information);
                }
                else
                {
                    globalDefines.isRegistered = false;
                    // The warning text is looked up by the resource key "InvalidRegistrationKey"
                    // in the current thread's culture, so it follows the UI language.
                    MessageBox.Show(MainWindow.main.gResx.GetString("InvalidRegistrationKey", System.Threading.Thread.CurrentThread.CurrentCulture), globalDefines.iWatermarkProMessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            },
            (obj) =>
            {
                // All three fields must be non-empty and the key must pass the model's format
                // check. For example, a filled name and email with an empty key keeps the Register
                // button disabled.
                if (this.Register.FullName.Length > 0 && this.Register.EmailAddress.Length > 0 && this.Register.RegistrationKey.Length > 0 && this.Register.IsRegisterationKeyFormatValid())
                {
                    return true;
                }
                else
                {
                    return false;
                }
            });


            // Unregister Button Command
            UnRegisterCommand = new BaseCommand(obj =>
            {
                // Register.UnRegisterClickCounter is also incremented by
                // UnRegisterLemonSqueezyCommand, so clicks on either unregister button add to the
                // same count.
                Register.UnRegisterClickCounter++;
                // Clicks one to six only raise the counter. On the seventh, while registered, the
                // stored key is cleared and the counter returns to zero.
                if (globalDefines.isRegistered && Register.UnRegisterClickCounter >= 7)
                {
                    // Save to resource
                    PersistentProps.LicenseeFullName = string.Empty;
                    PersistentProps.LicenseeEmail = string.Empty;
                    PersistentProps.LicenseRegistrationKey = string.Empty;
                    PersistentProps.Save();

                    // EmailAddress and RegistrationKey are reloaded from PersistentProps, which
                    // were just emptied, so all three form fields end up empty.
                    Register.FullName = string.Empty;
                    Register.EmailAddress = PersistentProps.LicenseeEmail;
                    Register.RegistrationKey = PersistentProps.LicenseRegistrationKey;
                    globalDefines.isRegistered = false;

                    // Publish event
                    _eventAgreegator.GetEvent<ApplicationMessageEvent>().Publish(new ApplicationMessageEventPayload()
                    {
                        Type = ApplicationMessageTypes.UpdateRegisterLabel,
                        Message = MainWindow.main.gResx.GetString("Unregistered", System.Threading.Thread.CurrentThread.CurrentCulture)
                    });

                    MessageBox.Show(globalDefines.UnRegisteredLabelMessage, globalDefines.iWatermarkProMessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Information);
                    // The reset means the next unregistration needs another seven clicks.
                    Register.UnRegisterClickCounter = 0;
                }
            },
            (obj) =>
            {
                // Enabled only while globalDefines.isRegistered is true, which RegisterCommand
                // sets on success and this command clears.
                if (globalDefines.isRegistered)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            });

            // Purchase Online from Lemon Squeezy
            PurchaseOnlineLemonSqueezyCommand = new BaseCommand(obj =>
            {
                // UseShellExecute is set so the URL opens in the default handler. Without it,
                // Process.Start would try to run the URL as an executable, because on .NET Core
                // and later the default is false.
                Process.Start(new ProcessStartInfo
                    {
                        FileName = globalDefines.purchaseOnlineLemonSqueezyURL,
                        UseShellExecute = true
                    });
            },
            (obj) => true);

            // Unregister Button Command from Lemon Squeezy
            UnRegisterLemonSqueezyCommand = new BaseCommand(obj =>
            {
                Register.UnRegisterClickCounter++;
                // This gate uses PersistentProps.IsActivated, the online activation flag, not
                // globalDefines.isRegistered, the offline key flag. Seven clicks are still needed,
                // counted together with the other unregister button.
                if (PersistentProps.IsActivated && Register.UnRegisterClickCounter >= 7)
                {
                    // Clearing the stored activation data is handed to MainWindow. The counter is
                    // reset only after that call returns and the message is shown.
                    MainWindow.ClearDataOnLemonSqueezyCall();

                    MessageBox.Show(globalDefines.UnRegisteredLabelMessage, globalDefines.iWatermarkProMessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Information);
                    Register.UnRegisterClickCounter = 0;
                }
            },
            (obj) =>
            {
                // Enabled only while an online activation is stored.
                if (PersistentProps.IsActivated)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            });

            // Open Technical Support URL
            LicenseQuestionCommand = new BaseCommand(obj =>
            {
                // Uses the same WindowsExplorerApp launch as PurchaseOnlineCommand, with the
                // technical support URL.
                Process.Start(globalDefines.WindowsExplorerApp, globalDefines.technicalSupportURL);
            },
            (obj) => true);

            // Purchase Online New version
            PurchaseOnlineNewCommand = new BaseCommand(obj =>
            {
                // Unlike the other purchase commands, the link here is written inline rather than
                // read from globalDefines.
                Process.Start(globalDefines.WindowsExplorerApp, "https://store.example/buy/CHECKOUT_ID");
            },
            (obj) => true);


            // Activate or Deactivate Button Command from Lemon Squeezy
            ActivateDeactivateCommand = new BaseCommand(
                async obj =>
                {
                    // The try covers the whole flow, including both network calls and all JSON
                    // reads, so any exception ends in the generic failure message in the catch.
                    try
                    {
                        // The button toggles on the stored flag: not activated starts an
                        // activation here, activated goes to MainWindow.DeactivateLicense.
                        if (!PersistentProps.IsActivated)
                        {
                            // A new GUID is sent as the instance name on every attempt, so each
                            // activation registers a distinct instance with the server.
                            var responseDoc = await MainWindow.lemonSqueezyClient.ActivateLicenseAsync(
                                Register.LemonRegistrationKey,
                                Guid.NewGuid().ToString()
                            );

                            // A null document skips all parsing and goes straight to the failure
                            // message in the outer else.
                            if (responseDoc != null)
                            {
                                var rootElement = responseDoc.RootElement;
                                if (rootElement.TryGetProperty("meta", out var meta))
                                {
                                    if (meta.ValueKind == System.Text.Json.JsonValueKind.Object)
                                    {
                                        // If product_id is absent, tempProductId stays a default
                                        // JsonElement whose ToString gives an empty string, which
                                        // is then compared with the configured product ID.
                                        meta.TryGetProperty("product_id", out var tempProductId);
                                        if (!tempProductId.ToString().Equals(globalDefines.LemonSqueezyProductID))
                                        {
                                            MessageBox.Show("Invalid Registeration Key.\nCurrent Registeration Key is not valid for the iWatermark Pro 2.", globalDefines.iWatermarkProMessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Error);

                                            // The key was rejected for this product, but the
                                            // server may already have activated it. Deactivating
                                            // the returned instance id gives that activation back.
                                            // The check compares with "True" because
                                            // JsonElement.ToString renders a JSON true as "True".
                                            if (rootElement.TryGetProperty("activated", out var tempActivated) && tempActivated.ToString() == "True")
                                            {
                                                if (rootElement.TryGetProperty("instance", out var instance) && instance.ValueKind == System.Text.Json.JsonValueKind.Object)
                                                {
                                                    instance.TryGetProperty("id", out var tempInstanceId);
                                                    await MainWindow.lemonSqueezyClient.DeactivateLicenseAsync(
                                                        Register.LemonRegistrationKey,
                                                        tempInstanceId.ToString()
                                                    );
                                                }
                                            }
                                            // Returning here leaves PersistentProps untouched, so
                                            // IsActivated stays false.
                                            return;
                                        }
                                    }
                                    else
                                    {
                                        MessageBox.Show("Invalid Response from server", globalDefines.iWatermarkProMessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                                        return;
                                    }
                                }
                                else
                                {
                                    MessageBox.Show("Invalid Response from server", globalDefines.iWatermarkProMessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                                    return;
                                }

                                // If the response has no "activated" property, nothing is saved
                                // and no message is shown.
                                if (rootElement.TryGetProperty("activated", out var activated))
                                {
                                    if (activated.ToString() == "True")
                                    {
                                        if (rootElement.TryGetProperty("meta", out var metaData) && metaData.ValueKind == System.Text.Json.JsonValueKind.Object)
                                        {
                                            // A missing customer_name, customer_email or order_id
                                            // becomes an empty string through the default
                                            // JsonElement's ToString.
                                            metaData.TryGetProperty("customer_name", out var customer_name);
                                            PersistentProps.LemonFullName = Register.LemonFullName = customer_name.ToString();

                                            metaData.TryGetProperty("customer_email", out var customer_email);
                                            PersistentProps.LemonEmailAddress = Register.LemonEmailAddress = customer_email.ToString();

                                            // The key is stored only once the server confirms
                                            // activation, so a failed attempt never overwrites the
                                            // saved key.
                                            PersistentProps.LemonRegisterationKey = Register.LemonRegistrationKey;

                                            metaData.TryGetProperty("order_id", out var order_id);
                                            PersistentProps.OrderID = order_id.ToString();

                                            PersistentProps.Save();
                                        }

                                        if (rootElement.TryGetProperty("instance", out var instance) && instance.ValueKind == System.Text.Json.JsonValueKind.Object)
                                        {
                                            instance.TryGetProperty("id", out var iId);
                                            // The instance id is kept so the activation can later
                                            // be deactivated or checked against the same instance.
                                            PersistentProps.InstanceID = iId.ToString();
                                            PersistentProps.Save();
                                        }

                                        // IsActivated is set after the customer, order and
                                        // instance data are saved, then saved again itself, so
                                        // every field above is persisted by the time the flag
                                        // reads true.
                                        PersistentProps.IsActivated = true;
                                        PersistentProps.Save();

                                        // Make Activate button text "Activate" or "Deactivate"
                                        this.Register.ActivateText = "Deactivate";

                                        // Get subscription
                                        var subscriptionDoc = await MainWindow.lemonSqueezyClient.GetSubcriptionDetailsAsync(PersistentProps.OrderID);
                                        // The subscription lookup uses the OrderID just saved. If
                                        // it returns null, the activation stays saved but no
                                        // success message is shown.
                                        if (subscriptionDoc != null)
                                        {
                                            var subscriptionRootElement = subscriptionDoc.RootElement;

                                            // GetArrayLength throws if "data" is not an array.
                                            // That exception, like any other here, is reported by
                                            // the outer catch.
                                            if (subscriptionRootElement.TryGetProperty("data", out var data) && subscriptionRootElement.ValueKind == System.Text.Json.JsonValueKind.Object && data.GetArrayLength() > 0)
                                            {
                                                // The chained GetProperty calls throw if attributes
                                                // or trial_ends_at is missing. GetString returns
                                                // null for a JSON null, which the next check skips.
                                                // Activation is already persisted at this point, so
                                                // a throw is reported by the catch without undoing
                                                // it.
                                                var trialEndsAt = subscriptionDoc.RootElement.GetProperty("data")[0].GetProperty("attributes").GetProperty("trial_ends_at").GetString();
                                                if (trialEndsAt != null)
                                                {
                                                    PersistentProps.TrialEndsAt = trialEndsAt.ToString();
                                                    PersistentProps.Save();
                                                }

                                                var renewsAt = subscriptionDoc.RootElement.GetProperty("data")[0].GetProperty("attributes").GetProperty("renews_at").GetString();
                                                if (renewsAt != null)
                                                {
                                                    PersistentProps.RenewsAt = renewsAt.ToString();
                                                    PersistentProps.Save();
                                                }
                                                // The validation timer is started only when the
                                                // subscription data has at least one entry.
                                                MainWindow.StartLemonSqueezyValidateTimer();
                                            }

                                            // Shown whenever a subscription document came back,
                                            // even if its data array was empty and the timer was
                                            // not started.
                                            MessageBox.Show("Registeration key saved.\nPlease send us your feedback and suggestions. Your feedback is essential to the continuing evolution of iWatermark Pro 2.", globalDefines.iWatermarkProMessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Information);
                                        }
                                    }
                                    else
                                    {
                                        // When the server reports no activation, its "error" text
                                        // is shown if present; otherwise the message assumes the
                                        // activation limit was reached.
                                        if (rootElement.TryGetProperty("error", out var errorMessage))
                                        {
                                            MessageBox.Show(errorMessage.ToString(), globalDefines.iWatermarkProMessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                                        }
                                        else
                                        {
                                            MessageBox.Show("This license key has reached the activation limit.", globalDefines.iWatermarkProMessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Covers a null response from ActivateLicenseAsync.
                                MessageBox.Show("There is something wrong. Cannot activtate the license key.", globalDefines.iWatermarkProMessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                            }

                        }
                        else
                        {
                            // Deactivation, including clearing the stored values, is handed to
                            // MainWindow. This method does not change the button text on this
                            // path.
                            MainWindow.DeactivateLicense();
                        }
                    }
                    catch
                    {
                        // The catch takes every exception type and shows the same text as a null
                        // response, so the cause is not shown to the user.
                        MessageBox.Show("There is something wrong. Cannot activtate the license key.", globalDefines.iWatermarkProMessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                },
            (obj) =>
            {
                // Always enabled; the execute body decides between activating and deactivating.
                return true;
            });

            // Account Command
            AccountCommand = new BaseCommand(obj =>
            {
                // Opens the account page with the default handler, the same way
                // PurchaseOnlineLemonSqueezyCommand does.
                Process.Start(new ProcessStartInfo
                {
                    FileName = globalDefines.accountLemonSqueezyURL,
                    UseShellExecute = true
                });
            },
            (obj) => true);

            CloseCommand = new BaseCommand(obj =>
            {
                // The command parameter is expected to be the hosting Window. Any other value, or
                // null, makes the command do nothing.
                var window = obj as Window;
                window?.Close();
            },
            (obj) =>
            {
                return true;
            });

            // Removes the handler subscribed by the previous instance, if any, before this
            // instance subscribes.
            if (_eventSubscriptionToken != null)
            {
                _eventAgreegator.GetEvent<RegisterPageDeactivateMessageEvent>().Unsubscribe(_eventSubscriptionToken);
            }
            // The token is kept in the static field so the next instance can unsubscribe this
            // handler.
            _eventSubscriptionToken = _eventAgreegator.GetEvent<RegisterPageDeactivateMessageEvent>().Subscribe(OnDeactivate);
        }

        /// <summary>
        /// Runs when RegisterPageDeactivateMessageEvent is published. The bool payload is not read;
        /// every call returns the button to "Activate" and clears the online license fields shown
        /// on the form, leaving PersistentProps alone.
        /// </summary>
        private void OnDeactivate(bool deactivate)
        {
            this.Register.ActivateText = "Activate";
            Register.LemonFullName = string.Empty;
            Register.LemonEmailAddress = string.Empty;
            Register.LemonRegistrationKey = string.Empty;
        }

        #region Properties
        /// <summary>
        /// Backing field for Register, set once in the constructor.
        /// </summary>
        private RegisterModel _register;

        /// <summary>
        /// The form binds to fields of this model, so replacing the whole object raises a change
        /// notification for Register.
        /// </summary>
        public RegisterModel Register
        {
            get
            {
                return this._register;
            }

            set
            {
                // Setting an equal value returns early, so bindings are not notified without a
                // real change.
                if (Equals(_register, value))
                {
                    return;
                }
                this._register = value;
                OnPropertyChanged(nameof(Register));
            }
        }

        /// <summary>
        /// Each command property below follows the same pattern as Register: assigned once in the
        /// constructor, with change notification only when a different object is set.
        /// </summary>
        private ICommand _purchaseOnlineCommand;
        public ICommand PurchaseOnlineCommand
        {
            get
            {
                return this._purchaseOnlineCommand;
            }

            set
            {
                if (Equals(_purchaseOnlineCommand, value))
                {
                    return;
                }
                this._purchaseOnlineCommand = value;
                OnPropertyChanged(nameof(PurchaseOnlineCommand));
            }
        }
        /// <summary>
        /// Bound to the Register button, whose enabled state follows the field and format checks in
        /// the constructor.
        /// </summary>
        private ICommand _registerCommand;
        public ICommand RegisterCommand
        {
            get
            {
                return this._registerCommand;
            }

            set
            {
                if (Equals(_registerCommand, value))
                {
                    return;
                }
                this._registerCommand = value;
                OnPropertyChanged(nameof(RegisterCommand));
            }
        }

        /// <summary>
        /// Bound to the offline unregister button, which needs seven clicks while registered.
        /// </summary>
        private ICommand _unRegisterCommand;
        public ICommand UnRegisterCommand
        {
            get
            {
                return this._unRegisterCommand;
            }

            set
            {
                if (Equals(_unRegisterCommand, value))
                {
                    return;
                }
                this._unRegisterCommand = value;
                OnPropertyChanged(nameof(UnRegisterCommand));
            }
        }
        /// <summary>
        /// Bound to the online unregister button, which shares its click counter with
        /// UnRegisterCommand.
        /// </summary>
        private ICommand _unRegisterLemonSqueezyCommand;
        public ICommand UnRegisterLemonSqueezyCommand
        {
            get
            {
                return this._unRegisterLemonSqueezyCommand;
            }

            set
            {
                if (Equals(_unRegisterLemonSqueezyCommand, value))
                {
                    return;
                }
                this._unRegisterLemonSqueezyCommand = value;
                OnPropertyChanged(nameof(UnRegisterLemonSqueezyCommand));
            }
        }

        private ICommand _licenseQuestionCommand;
        public ICommand LicenseQuestionCommand
        {
            get
            {
                return this._licenseQuestionCommand;
            }

            set
            {
                if (Equals(_licenseQuestionCommand, value))
                {
                    return;
                }
                this._licenseQuestionCommand = value;
                OnPropertyChanged(nameof(LicenseQuestionCommand));
            }
        }

        private ICommand _purchaseOnlineNewCommand;
        public ICommand PurchaseOnlineNewCommand
        {
            get
            {
                return this._purchaseOnlineNewCommand;
            }

            set
            {
                if (Equals(_purchaseOnlineNewCommand, value))
                {
                    return;
                }
                this._purchaseOnlineNewCommand = value;
                OnPropertyChanged(nameof(PurchaseOnlineNewCommand));
            }
        }


        private ICommand _purchaseOnlineLemonSqueezyCommand;
        public ICommand PurchaseOnlineLemonSqueezyCommand
        {
            get
            {
                return this._purchaseOnlineLemonSqueezyCommand;
            }

            set
            {
                if (Equals(_purchaseOnlineLemonSqueezyCommand, value))
                {
                    return;
                }
                this._purchaseOnlineLemonSqueezyCommand = value;
                OnPropertyChanged(nameof(PurchaseOnlineLemonSqueezyCommand));
            }
        }

        /// <summary>
        /// Bound to the single Activate/Deactivate button, whose text is kept in
        /// Register.ActivateText.
        /// </summary>
        private ICommand _activateDeactivateCommand;
        public ICommand ActivateDeactivateCommand
        {
            get
            {
                return this._activateDeactivateCommand;
            }

            set
            {
                if (Equals(_activateDeactivateCommand, value))
                {
                    return;
                }
                this._activateDeactivateCommand = value;
                OnPropertyChanged(nameof(ActivateDeactivateCommand));
            }
        }

        private ICommand _accountCommand;
        public ICommand AccountCommand
        {
            get
            {
                return this._accountCommand;
            }

            set
            {
                if (Equals(_accountCommand, value))
                {
                    return;
                }
                this._accountCommand = value;
                OnPropertyChanged(nameof(AccountCommand));
            }
        }

        /// <summary>
        /// Bound to the close button, which passes its window as the command parameter.
        /// </summary>
        private ICommand _closeCommand;
        public ICommand CloseCommand
        {
            get
            {
                return this._closeCommand;
            }

            set
            {
                if (Equals(_closeCommand, value))
                {
                    return;
                }
                this._closeCommand = value;
                OnPropertyChanged(nameof(CloseCommand));
            }
        }
        #endregion

        // Register Key
        private iWatermarkProRegisteration.Register registerKey = new iWatermarkProRegisteration.Register();
    }
}
