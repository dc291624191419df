/*
 * Runs the actions of triggered alerts and keeps a per-symbol index of quote alerts in step with
 * the quote subscriptions it requests. Ticks arrive through OnTick, which checks each quote alert
 * for the tick's symbol under AlertLocker. It records and counts any hits, rebuilds the index
 * entries and saves the profile. Sound, file, e-mail, Telegram and event actions then run on a
 * background task. E-mail and Telegram sends are queued on their processors, and subscribe and
 * unsubscribe requests are queued on _subscriptionTaskSequencer so they run in the order the index
 * changed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Threading.Tasks;
using WPFLocalizeExtension.Engine;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Storages;
using ZalraVo.Terminal.AlertService;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.Settings.Configs;
using Telegram.Bot;
using Telegram.Bot.Types.Enums;

namespace ZalraVo.Terminal.DataModel.Components
{
    public partial class AlertManager : IQuoteSubscriber
    {
        /// <summary>
        /// Records a hit on an enabled alert and logs it; disabled alerts are left untouched.
        /// Timeout alerts re-arm until the counter reaches MaximumIteration and are then disabled.
        /// For example, with MaximumIteration 3 the first two hits give Counter 1 and 2 and call
        /// Activate, and the third gives 3 and sets Enable to false.
        /// </summary>
        private void AlertConditionIsDone(Alert alert, TriggeredAlertInfo triggeredAlertInfo)
        {
            if (!alert.Enable)
                return;

            alert.TriggeredAlertInfo = triggeredAlertInfo;

            LoggerClass.Instance.Info(LogSource.AlertManager, alert.ToLongString(Config.Instance.Trading.TradeTimeKind, Config.Instance.Trading.IsVolumeInLots, true));

            if (alert.IsAlertWithTimeout)
            {
                alert.Counter++;

                if (alert.Counter < alert.MaximumIteration)
                {
                    alert.Activate();
                }
                else
                {
                    alert.Enable = false;
                }
            }
        }

        private void AlertEconomicCalendarEventIsDone(Alert alert, EconomicCalendarItem calendarEvent)
        {
            // Uses the event's own time converted from UTC to the trading time kind, and falls
            // back to the current time only when the event has no UTC time.
            var dateTime = calendarEvent.DateTimeInUtc?.UtcToTimeKind(Config.Instance.Trading.TradeTimeKind) ?? TimeCommon.Now(Config.Instance.Trading.TradeTimeKind);
            var triggeredAlertInfo = GetEconomicCalendarEventAlertInfo(alert, calendarEvent, dateTime);

            AlertConditionIsDone(alert, triggeredAlertInfo);

            // Set after the condition is handled, and set even when the alert was disabled and
            // AlertConditionIsDone returned early.
            calendarEvent.IsAlertTriggered = true;
        }

        /// <summary>
        /// Fires the alert's actions at once with test info, bypassing AlertConditionIsDone, so the
        /// counter, Enable and re-activation are not changed.
        /// </summary>
        public void TestAlert(Alert alert)
        {
            if (alert is null)
                return;

            alert.TriggeredAlertInfo = GetTestTriggeredInfo(alert);

            RunAlertAction(alert);
        }

        /// <summary>
        /// Each action flag is checked on its own, so one alert can play a sound, run a file, mail
        /// and message in one call. A failure in one action is caught and logged inside that
        /// action, so it does not stop the rest.
        /// </summary>
        public void RunAlertAction(Alert alert)
        {
            if (alert is null)
                return;

            if (alert.IsSoundAction)
                PlaySound(alert);

            if (alert.IsFileAction)
                RunFile(alert);

            if (alert.IsMailNotificationAction)
                SendAlertByEMail(alert);

            if (alert.IsTelegramNotificationAction)
                SendAlertByTelegram(alert);

            // Both in-app and push notifications go through the same event, which is raised once
            // even if both flags are set.
            if (alert.IsNotificationAction || alert.IsPushNotificationAction)
                Notificate(alert);
        }

        private void PlaySound(Alert alert)
        {
            // A value found in the built-in sound list is mapped to that sound's path; any other
            // value is used as a file path as given.
            var soundSource = Config.GetSounds().Contains(alert.SoundSource) ? Config.GetSoundPath(alert.SoundSource) : alert.SoundSource;

            using var player = new System.Media.SoundPlayer();

            try
            {
                // A missing file is only logged as a warning; any exception from the player is
                // caught below, so a bad sound never stops the other actions.
                if (File.Exists(soundSource))
                {
                    player.SoundLocation = soundSource;
                    player.Play();
                }
                else
                {
                    LoggerClass.Instance.WarnFormat(LogSource.AlertManager, "Alert sound {0} is not found", soundSource);
                }
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.ErrorFormat(LogSource.AlertManager, "Error playing alert sound {0}. An exception occurred {1}", soundSource, ex);
            }
        }

        private void RunFile(Alert alert)
        {
            try
            {
                if (File.Exists(alert.FileSource))
                {
                    // UseShellExecute lets the operating system open the file with its associated
                    // program, so documents and scripts can be targets, not only executables.
                    var info = new System.Diagnostics.ProcessStartInfo(alert.FileSource) { UseShellExecute = true };
                    System.Diagnostics.Process.Start(info);
                }
                else
                {
                    LoggerClass.Instance.WarnFormat(LogSource.AlertManager, "Alert file {0} is not found", alert.FileSource);
                }
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.ErrorFormat(LogSource.AlertManager, "Error running alert file {0}. An exception occurred {1}", alert.FileSource, ex);
            }
        }

        private void SendAlertByEMail(Alert alert)
        {
            // Sends only when e-mail is enabled for regular alerts and the alert carries trigger
            // info; otherwise a warning naming the login is logged.
            if (Config.Instance.EmailConfig.IsEnabledForRegularAlerts && !(alert.TriggeredAlertInfo is null))
            {
                var mailSubject = alert.EmailSubject;
                // A custom subject from the alert wins; an empty or null one falls back to the
                // title built from the trigger info. Both forms take the test flag.
                var emailSubject = string.IsNullOrEmpty(mailSubject) ? alert.TriggeredAlertInfo.GetNotificationTitle(alert.IsTestAlert) : mailSubject.GetNotificationTitle(alert.IsTestAlert);
                    
                var emailBody = alert.TriggeredAlertInfo.GetNotificationBody(_loginInfo, alert.EmailBody, true);
            
                SendEmail(Config.Instance.EmailConfig, emailSubject, emailBody);
            }
            else
            {
                LoggerClass.Instance.WarnFormat(LogSource.AlertManager, LocalizeDictionary.GetLocalizedString("Strings", "fmtStrEmailNotificationNotSentSinceDisabledForCustomAlerts"), _loginInfo?.Login);
            }
        }

        public void SendEmailWithLoginInfo(EmailConfig emailCfg, TriggeredAlertInfo triggeredAlertInfo)
        {
            // Used outside the regular alert path, so it does not check IsEnabledForRegularAlerts
            // and sends no user text in the body.
            var emailSubject = triggeredAlertInfo.GetNotificationTitle(false);
            var emailBody = triggeredAlertInfo.GetNotificationBody(_loginInfo, null, true); // title comes in subject field
            SendEmail(emailCfg, emailSubject, emailBody);
        }

        /// <summary>
        /// Only queues the send, so the caller returns before any SMTP work. The outer catch covers
        /// failures while queuing; failures during the send are caught and logged inside the queued
        /// delegate.
        /// </summary>
        public static void SendEmail(EmailConfig emailCfg, string subject, string mailBody)
        {
            try
            {
                MailNotificationsProcessor.Enqueue(async () =>
                {
                    try
                    {
                        // Checked when the queued work runs rather than when it is queued, so an
                        // invalid config silently drops the message without a log entry.
                        if (!emailCfg.IsValid)
                            return;

                        var sender = new MailAddress(emailCfg.EmailFromAddress, emailCfg.EmailFromDisplayName);
                        var recipient = new MailAddress(emailCfg.EmailToAddress, emailCfg.EmailToDisplayName);
                        var mailMessage = new MailMessage(sender, recipient)
                        {
                            Subject = subject,
                            Body = mailBody
                        };

                        var smtpClient = new SmtpClient(emailCfg.SmtpHost, emailCfg.SmtpPort)
                        {
                            Credentials = new NetworkCredential(emailCfg.EmailSmtpLogin, emailCfg.EmailPassword),
                            EnableSsl = emailCfg.IsEnableSsl,
                        };

                        // Awaited inside the queued delegate, so the success log is written only
                        // after the server has accepted the message.
                        await smtpClient.SendMailAsync(mailMessage);
                        LoggerClass.Instance.Info(LogSource.AlertManager, LocalizeDictionary.GetLocalizedString("Strings", "emailSentSuccessfully"));
                    }
                    catch (Exception ex)
                    {
                        LoggerClass.Instance.Error(LogSource.AlertManager, $"{LocalizeDictionary.GetLocalizedString("Strings", "errorSendingAlertEmail")}: {ex.Message}");
                    }
                });
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.Error(LogSource.AlertManager, $"{LocalizeDictionary.GetLocalizedString("Strings", "errorSendingAlertEmail")}: {ex.Message}");
            }
        }

        private void Notificate(Alert alert)
        {
            // Handlers get the live alert object, not a copy.
            AlertNotificationEvent?.Invoke(new AlertEventArgs() { Alert = alert });
        }

        private void SendAlertByTelegram(Alert alert)
        {
            if (Config.Instance.TelegramConfig.IsEnabledForRegularAlerts && !(alert.TriggeredAlertInfo is null))
            {
                SendTelegramMessageWithLoginInfo(Config.Instance.TelegramConfig, alert.TriggeredAlertInfo, alert.TelegramNotificationSource, alert.IsTestAlert);
            }
            else
            {
                LoggerClass.Instance.WarnFormat(LogSource.AlertManager, LocalizeDictionary.GetLocalizedString("Strings", "fmtStrTelegramNotificationNotSentSinceDisabledForCustomAlerts"), _loginInfo?.Login);
            }
        }

        /// <summary>
        /// Blocks on GetUpdates and takes the chat id of the most recent update. If there are no
        /// updates or the last one has no message chat, it returns false with err left empty.
        /// </summary>
        public static bool GetChatIdByTelegramBotToken(string token, out string chatId, out string err)
        {
            chatId = string.Empty;
            err    = string.Empty;

            try
            {
                var tclient = new TelegramBotClient(token);
                var result = tclient.GetUpdates().Result;
                if (result?.Length > 0)
                {
                    if (result.Last()?.Message?.Chat?.Id != null)
                    {
                        chatId = result.Last().Message.Chat.Id.ToString();
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Waiting on Result wraps failures in an outer exception, so the whole inner chain
                // is walked and each message is put on its own line in err.
                var currentException = ex;
                while (currentException != null)
                {
                    err += currentException.Message + Environment.NewLine;
                    currentException = currentException.InnerException;
                }
            }

            return false;
        }

        /// <summary>
        /// With a non-empty list of Telegram descriptions, one message is sent per description,
        /// each with the same title. Otherwise a single message is built from the trigger info.
        /// </summary>
        public void SendTelegramMessageWithLoginInfo(TelegramConfig telegramConfig, TriggeredAlertInfo triggeredAlertInfo, string userNotification = null, bool isTestAlert = false)
        {
            if (triggeredAlertInfo is null)
                return;

            if (triggeredAlertInfo.TelegramNotificationDescriptions != null && triggeredAlertInfo.TelegramNotificationDescriptions.Count > 0)
            {
                foreach (var desc in triggeredAlertInfo.TelegramNotificationDescriptions)
                {
                    var tgTitle = triggeredAlertInfo.GetNotificationTitle(isTestAlert);
                    var tgBody = BusinessObjectsExtensions.GetNotificationBody(desc, triggeredAlertInfo.Notification, _loginInfo, userNotification);
                    SendTelegramMessage(telegramConfig, tgTitle, tgBody);
                }
            }
            else
            {
                var tgTitle = triggeredAlertInfo.GetNotificationTitle(isTestAlert);
                var tgBody = triggeredAlertInfo.GetNotificationBody(_loginInfo, userNotification);
                SendTelegramMessage(telegramConfig, tgTitle, tgBody);
            }
        }

        /// <summary>
        /// Like SendEmail, this only queues the work, and errors during sending are logged inside
        /// the delegate. TokenLong is passed as the chat target.
        /// </summary>
        public static void SendTelegramMessage(TelegramConfig telegramConfig, string header, string message)
        {
            try
            {
                TelegramNotificationsProcessor.Enqueue(async () =>
                {
                    try
                    {
                        if (!telegramConfig.IsValid) return;

                        var botClient = new TelegramBotClient(telegramConfig.BotToken);

                        var headerEnc = GetTelegramMessageHeader(header);
                        // The text is HTML-encoded because messages go out in HTML parse mode,
                        // where raw angle brackets or ampersands in alert text would be read as
                        // markup.
                        var messageEnc = WebUtility.HtmlEncode(message);
                                          
                        // The length test uses the encoded body alone. When it fails, header and
                        // body are joined and split into several messages sent one after another.
                        if (messageEnc.Length < TelegramMsgMaxCount)
                        {
                            await botClient.SendMessage(telegramConfig.TokenLong, headerEnc + Environment.NewLine + messageEnc, ParseMode.Html);
                        }
                        else
                        {
                            var strList = SplitStringByCharOrCount(headerEnc + Environment.NewLine + messageEnc);
                            foreach (var str in strList)
                            {
                                await botClient.SendMessage(telegramConfig.TokenLong, str, ParseMode.Html);
                            }
                        }

                        LoggerClass.Instance.Info(LogSource.AlertManager, LocalizeDictionary.GetLocalizedString("Strings", "telegramMessageSentSuccessfully"));
                    }
                    catch (Exception ex)
                    {
                        LoggerClass.Instance.Error(LogSource.AlertManager, $"{LocalizeDictionary.GetLocalizedString("Strings", "errorSendingAlertTelegramMessage")}: {ex.Message}");
                    }
                });
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.Error(LogSource.AlertManager, $"{LocalizeDictionary.GetLocalizedString("Strings", "errorSendingAlertTelegramMessage")}: {ex.Message}");
            }
        }

        /// <summary>
        /// Cuts the text into chunks of at most TelegramMsgMaxCount characters. Each cut falls on
        /// the last SeparatorChar1 in the next window, or failing that SeparatorChar2, or else at a
        /// fixed length. The separator at a cut is dropped.
        /// </summary>
        private static List<string> SplitStringByCharOrCount(string str)
        {
            var list = new List<string>();
            var start = 0;

            while (start < str.Length - 1)
            {
                // The remainder fits in one message, so it is taken whole and the loop ends.
                if (str.Length - start < TelegramMsgMaxCount)
                {
                    list.Add(str.Substring(start, str.Length - start));
                    start = str.Length;
                }
                else
                {
                    // Searches backwards from the end of the window over TelegramMsgMaxCount
                    // characters, so a found separator always leaves a chunk within the limit.
                    // With a limit of 10 and start 0, it scans indices 10 down to 1. A separator
                    // at 7 yields chunk [0,7) and the next start is 8.
                    var ind = str.LastIndexOf(SeparatorChar1, Math.Min(start + TelegramMsgMaxCount, str.Length - 1), TelegramMsgMaxCount);
                    if (ind > 0)
                    {
                        list.Add(str.Substring(start, ind - start));
                        start = ind + 1;
                    }
                    else
                    {
                        ind = str.LastIndexOf(SeparatorChar2, Math.Min(start + TelegramMsgMaxCount, str.Length - 1), TelegramMsgMaxCount);
                        if (ind > 0)
                        {
                            list.Add(str.Substring(start, ind - start));
                            start = ind + 1;
                        }
                        else
                        {
                            // No separator in the window, so a hard cut of exactly
                            // TelegramMsgMaxCount characters is made here, since this branch is
                            // reached only when at least that many remain.
                            list.Add(str.Substring(start, Math.Min(TelegramMsgMaxCount, str.Length - start)));
                            start += TelegramMsgMaxCount;

                        }
                    }
                }
            }

            return list;
        }

        private static string GetTelegramMessageHeader(string header)
        {
            // The header is encoded before the bold tags are added, so only those tags act as
            // markup.
            var head = WebUtility.HtmlEncode(header);
            return $"<b>{head}</b>";
        }

        /// <summary>
        /// Rebuilds the symbol index from scratch, keeping only enabled quote alerts that have a
        /// symbol. It then compares the old and new key sets so only the difference is requested.
        /// For example, old symbols {A,B} and new {B,C} give unsubscribe [A] and subscribe [C], and
        /// B is left alone.
        /// </summary>
        private void InitQuoteAlertsUnsafe(List<Alert> alerts)
        {
            // The old keys are copied before Clear, since the diff below needs them.
            var oldSymbols = new HashSet<string>(_quoteAlertsBySymbol.Keys);

            _quoteAlertsBySymbol.Clear();

            foreach (var alert in alerts)
            {
                string uniqueSymbolName = alert.UniqueSymbolName;

                if (alert.IsQuoteAlert() && alert.Enable && uniqueSymbolName != null)
                {
                    if (!_quoteAlertsBySymbol.TryGetValue(uniqueSymbolName, out var symbolAlerts))
                    {
                        symbolAlerts = new List<Alert> { alert };
                        _quoteAlertsBySymbol[uniqueSymbolName] = symbolAlerts;
                    }
                    else
                    {
                        symbolAlerts.Add(alert);
                    }
                }
            }
            var unsubscribeList = oldSymbols.Where(s => !_quoteAlertsBySymbol.ContainsKey(s)).ToArray();
            if (unsubscribeList.Length > 0)
            {
                _subscriptionTaskSequencer.Enqueue(_ => UnsubscribeOfSymbolsQuotesRequestEvent?.Invoke(unsubscribeList, this), null);
            }
            var subscribeList = _quoteAlertsBySymbol.Keys.Where(s => !oldSymbols.Contains(s)).ToArray();
            if (subscribeList.Length > 0)
            {
                _subscriptionTaskSequencer.Enqueue(_ => SubscribeToSymbolsQuotesRequestEvent?.Invoke(subscribeList, _moduleQuoteSubscribeRequest), null);
            }
        }

        /// <summary>
        /// Keys are copied into an array before the map is cleared, because the queued request runs
        /// later and would otherwise see an empty map.
        /// </summary>
        private void ClearQuoteAlertsUnsafe()
        {
            if (_quoteAlertsBySymbol.Count > 0)
            {
                var symbols = _quoteAlertsBySymbol.Keys.ToArray();
                _quoteAlertsBySymbol.Clear();
                _subscriptionTaskSequencer.Enqueue(_ => 
                    UnsubscribeOfSymbolsQuotesRequestEvent?.Invoke(symbols, this), null);
            }
        }

        /// <summary>
        /// Requests a quote subscription only for the first alert on a symbol; later alerts on that
        /// symbol are just appended to the existing list.
        /// </summary>
        private void AddQuoteAlertUnsafe(Alert alert)
        {
            if (alert?.UniqueSymbolName is null ||
                !alert.IsQuoteAlert() ||
                !alert.Enable)
                return;

            var symbolName = alert.UniqueSymbolName;

            if (_quoteAlertsBySymbol.TryGetValue(symbolName, out var symbolAlerts))
            {
                symbolAlerts.Add(alert);
            }
            else
            {
                symbolAlerts = new List<Alert> { alert };
                _quoteAlertsBySymbol[symbolName] = symbolAlerts;
                _subscriptionTaskSequencer.Enqueue(_ => SubscribeToSymbolQuotesRequestEvent?.Invoke(symbolName, _moduleQuoteSubscribeRequest), null);
            }
        }

        /// <summary>
        /// Covers each change of eligibility. If the old alert was not indexed, the new one is
        /// added. If the new one is not eligible, the old one is removed. If the symbol changed,
        /// the alert is moved. Otherwise the entry with the same AlertGuid is replaced in place.
        /// </summary>
        private void ModifyQuoteAlertUnsafe(Alert oldAlert, Alert newAlert)
        {
            if (oldAlert?.UniqueSymbolName is null || 
                !oldAlert.IsQuoteAlert() ||
                !oldAlert.Enable)
            {
                AddQuoteAlertUnsafe(newAlert);
                return;
            }
            if (newAlert?.UniqueSymbolName is null || 
                !newAlert.IsQuoteAlert() ||
                !newAlert.Enable)
            {
                RemoveQuoteAlertUnsafe(oldAlert);
                return;
            }
            if (oldAlert.UniqueSymbolName != newAlert.UniqueSymbolName)
            {
                RemoveQuoteAlertUnsafe(oldAlert);
                AddQuoteAlertUnsafe(newAlert);
                return;
            }

            var symbolName = oldAlert.UniqueSymbolName;

            if (_quoteAlertsBySymbol.TryGetValue(symbolName, out var symbolAlerts))
            {
                var index = symbolAlerts.IndexOf(a => a.AlertGuid == oldAlert.AlertGuid);
                symbolAlerts[index] = newAlert;
            }
            else
            {
                AddQuoteAlertUnsafe(newAlert);
            }
        }

        /// <summary>
        /// Unlike Add, Enable is not checked here, so an alert just disabled by a trigger can still
        /// be taken out of the index.
        /// </summary>
        private void RemoveQuoteAlertUnsafe(Alert alert)
        {
            if (alert?.UniqueSymbolName is null || !alert.IsQuoteAlert())
                return;

            var symbolName = alert.UniqueSymbolName;

            if (_quoteAlertsBySymbol.TryGetValue(symbolName, out var symbolAlerts))
            {
                int index = symbolAlerts.IndexOf(a => a.AlertGuid == alert.AlertGuid);
                if (index >= 0)
                    symbolAlerts.RemoveAt(index);
                // When the last alert for a symbol leaves, its key is dropped and an unsubscribe
                // is queued, keeping map keys equal to the set of subscribed symbols.
                if (symbolAlerts.Count == 0)
                {
                    _quoteAlertsBySymbol.Remove(symbolName);
                    _subscriptionTaskSequencer.Enqueue(_ => UnsubscribeOfSymbolQuotesRequestEvent?.Invoke(symbolName, this), null);
                }
            }
        }

        /// <summary>
        /// Only alerts indexed under the tick's symbol are evaluated. The index is changed and the
        /// profile saved while AlertLocker is held, but actions run afterwards on a background
        /// task, so slow sounds, files or network sends do not hold the lock.
        /// </summary>
        public void OnTick(FeedTick tick)
        {
            if (tick?.Symbol is null) 
                return;

            List<Alert> alertsToFire = null; // active (triggered) alerts

            lock (AlertLocker)
            {
                List<(Alert symbolAlert, Alert changedAlert)> changedAlerts = null;

                if (_quoteAlertsBySymbol.TryGetValue(tick.Symbol, out var symbolAlerts))
                {
                    DateTime? alertTriggeredTime = null;

                    foreach (var alert in symbolAlerts)
                    {
                        if (alert.IsPriceConditionAchieved(tick, _symbolsDataStorage, out decimal price, out bool isReverted))
                        {
                            alertsToFire ??= new List<Alert>();
                            changedAlerts ??= new List<(Alert symbolAlert, Alert changedAlert)>();
                            // One timestamp is taken on the first hit and shared by every alert
                            // fired from this tick.
                            alertTriggeredTime ??= TimeCommon.Now(Config.Instance.Trading.TradeTimeKind);

                            // The clone holds the alert's state before AlertConditionIsDone
                            // changes it. It is later used as the old alert, so
                            // ModifyQuoteAlertUnsafe still finds the alert as indexed and can
                            // remove it if the trigger disabled it.
                            var changedAlert = (Alert)alert.Clone();
                            var triggeredAlertInfo = GetQuoteAlertInfo(alert, price, isReverted, _symbolsDataStorage?.GetSymbolOrNull(alert.UniqueSymbolName), alertTriggeredTime.Value);
                            
                            AlertConditionIsDone(alert, triggeredAlertInfo);

                            // A second clone, taken after the changes, is a snapshot the
                            // background task can use after the lock is released.
                            alertsToFire.Add((Alert)alert.Clone());
                            changedAlerts.Add((changedAlert, alert));
                        }
                    }

                    // Index changes are applied only after the loop, because removing an alert
                    // from symbolAlerts while iterating it would make the foreach throw.
                    if (changedAlerts != null)
                    {
                        foreach (var (oldAlert, newAlert) in changedAlerts)
                            ModifyQuoteAlertUnsafe(oldAlert, newAlert);
                    }
                    // Saves only when at least one alert fired, so the new counters and Enable
                    // states are stored.
                    if (alertsToFire != null)
                        SaveProfile();
                }
            }

            if (alertsToFire != null)
            {
                Task.Factory.StartNew(() =>
                {
                    foreach (var alert in alertsToFire)
                    {
                        DispatchAlertModified(alert);
                        RunAlertAction(alert);
                    }
                });
            }
        }

        /// <summary>
        /// Only sets a flag under _syncLocker; nothing else happens here.
        /// </summary>
        public void OnSymbolsArrived()
        {
            lock(_syncLocker)
                _symbolsArrived = true;
        }

        public void OnOrdersArrived()
        {
            lock(_syncLocker)
                _ordersArrived = true;
        }
    }
}
