/*
 * Wraps a Core.Server in a quote-feed server that checks every message a connected session sends
 * or receives against per-session state machines, and turns recognised client requests into typed
 * listener callbacks. Core callbacks arrive through the nested CoreServerListener, which builds a
 * Session for each connection, registers it by Id in the server's dictionary, and forwards
 * connect, receive, send and disconnect to it. On connect each Session creates three processors:
 * one for the login/logout cycle, one per request id, and one for unsolicited traffic. Outgoing
 * messages pass through preprocess, which throws on a message the current state does not allow,
 * then the core send, then postprocess, which advances the state. Received messages pass through
 * the same processors under the session lock, and a recognised request is dispatched to the
 * application listener only after that lock is released.
 */
using System;
using System.Collections.Generic;
using System.Net;

namespace SelveRel.Net.QuoteFeed
{
  /// <summary>
  /// Owns the core server and the map of live sessions. The broadcast operations Send and
  /// Disconnect require Start to have run and throw otherwise. Whenever the server lock and a
  /// session lock are both held, the server lock is taken first.
  /// </summary>
  public class Server : IDisposable
  {
    // Constructor

    public Server(string name, Core.ServerOptions options)
    {
      // The wrapper keeps the event-logging flag itself. The core copy below is forced off, so
      // event log lines come only from the explicit LogEvent calls guarded by this field and by
      // each session's own copy.
      logEvents_= options.Log.Events;

      // A separate options object is built for the core server, so the event flag can be switched
      // off for the core without changing the caller's options.
      Core.ServerOptions coreOptions = new Core.ServerOptions(options.ListeningPort);
      coreOptions.ConnectionType = options.ConnectionType;
      coreOptions.Certificate = options.Certificate;
      coreOptions.SessionThreadCount = options.SessionThreadCount;
      coreOptions.HeartbeatInterval = options.HeartbeatInterval;
      coreOptions.SendBufferSize = options.SendBufferSize;
      coreOptions.OptimizationType = options.OptimizationType;
      coreOptions.Log.Directory = options.Log.Directory;
      // This is the only option not copied as given. Event logging is done by this wrapper, not by
      // the core server.
      coreOptions.Log.Events = false;
      coreOptions.Log.States = options.Log.States;
      coreOptions.Log.Messages = options.Log.Messages;
      // The core server is created with the quote-feed protocol description. Everything after this
      // only adds state tracking and callbacks on top of it.
      coreServer_= new Core.Server(name, QuoteFeed.Info.QuoteFeed, coreOptions);

      // The bridge listener is attached in the constructor because it is what creates and
      // registers a Session for each incoming connection. Without it, no Session would ever exist.
      coreServerListener_= new CoreServerListener(this);
      coreServer_.Listener= coreServerListener_;

      // stateMutex_ guards listener_, started_ and sessionDictionary_. It is created here, before
      // Start can let any core callback arrive.
      stateMutex_= new object();
      started_= false;
      // Sessions are keyed by the core session Id. CoreServerListener adds entries on connect and
      // removes them on disconnect.
      sessionDictionary_= new Dictionary<int, Session>();
    }

    // IDisposable

    public void Dispose()
    {
      // Disposal is handed entirely to the core server.
      coreServer_.Dispose();
    }

    // Server properties

    public string Name
    {
      // The name lives on the core server. Session.ToString and every processor error text are
      // built from it.
      get { return coreServer_.Name; }
    }

    public bool IsActive
    {
      get { return coreServer_.IsActive; }
    }

    /// <summary>
    /// This is the application listener for connect, disconnect, receive, send and the typed
    /// request callbacks. Sessions read listener_ directly, without this lock, each time they raise
    /// a callback.
    /// </summary>
    public ServerListener Listener
    {
      get
      {
        lock (stateMutex_)
        {
          return listener_;
        }
      }
      // Replacing the listener is allowed only while the server is stopped. While started, the
      // setter throws and listener_ keeps its old value.
      set
      {
        lock (stateMutex_)
        {
          // Проверим состояние
          if (started_)
            throw new Exception(string.Format("Server is started : {0}", coreServer_.Name));

          listener_= value;
        }
      }
    }

    /// <summary>
    /// Setting this updates the server flag and pushes the same value to every session registered
    /// at that moment. Sessions that connect later copy the server flag in their constructor. Each
    /// session can still change its own flag afterwards through Session.LogEvents.
    /// </summary>
    public bool LogEvents
    {
      get { return logEvents_; }
      set
      {
        // The server flag is written outside the lock. Only the walk over the dictionary needs the
        // lock, because connect and disconnect callbacks change the dictionary concurrently.
        logEvents_= value;

        lock (stateMutex_)
        {
          foreach(KeyValuePair<int, Session> kvp in sessionDictionary_)
            kvp.Value.LogEvents= value;
        }
      }
    }

    /// <summary>
    /// Unlike event logging, state logging is stored on the core server. Each processor reads it
    /// from its core session before writing a state log line.
    /// </summary>
    public bool LogStatets
    {
      get { return coreServer_.LogStates; }
      set { coreServer_.LogStates= value; }
    }

    /// <summary>
    /// Message logging is also held by the core server and is not mirrored anywhere in this
    /// wrapper.
    /// </summary>
    public bool LogMessages
    {
      get { return coreServer_.LogMessages; }
      set { coreServer_.LogMessages= value; }
    }

    // Server methods

    public void Start()
    {
      // Лог
      if (logEvents_)
        coreServer_.LogEvent("Start()");

      // The core start and the started flag change together under the lock, so Send or Disconnect
      // never see a running core with started_ still false. If core Start throws, started_ stays
      // false and Start can be retried.
      lock (stateMutex_)
      {
        coreServer_.Start();
        started_= true;
      }
    }

    /// <summary>
    /// Stop on a server that is not started only writes the log line. Otherwise every registered
    /// session is stopped first and then the core server, all under the server lock.
    /// </summary>
    public void Stop()
    {
      // Лог
      if (logEvents_)
        coreServer_.LogEvent("Stop()");

      lock (stateMutex_)
      {
        if (started_)
        {
          // started_ is cleared before the sessions are stopped. Any Send or Disconnect that gets
          // the lock after this throws "Server is not started" instead of reaching sessions that
          // are being stopped.
          started_= false;

          // Each Session.Stop takes that session's own lock while the server lock is held. This is
          // the same server-then-session order that Send and Disconnect use.
          foreach(KeyValuePair<int, Session> kvp in sessionDictionary_)
            kvp.Value.Stop();

          // The core server is stopped only after every wrapper session has been asked to stop.
          coreServer_.Stop();
        }
      }
    }

    /// <summary>
    /// The count comes from the core server, not from sessionDictionary_.
    /// </summary>
    public int SessionCount
    {
      get { return coreServer_.SessionCount; }
    }

    public Core.ServerStatistics Statistics
    {
      get { return coreServer_.Statistics; }
    }

    /// <summary>
    /// Broadcasts one message object to every registered session through Session.Send, so each
    /// session's state machines judge it separately. A failure on one session is written to the
    /// core error log, and the loop goes on with the remaining sessions. For example, a session
    /// still in State_786_13 throws UnexpectedMessageException because every send is rejected
    /// there.
    /// </summary>
    public void Send(Core.Message message)
    {
      // Лог
      if (logEvents_)
        coreServer_.LogEvent("Send({0})", message.ToString());

      // Отправляем всем сессиям
      lock (stateMutex_)
      {
        // The check is made inside the lock, so Stop cannot clear the flag between the check and
        // the loop.
        if (! started_)
          throw new Exception(string.Format("Server is not started : {0}", coreServer_.Name));

        foreach(KeyValuePair<int, Session> kvp in sessionDictionary_)
        {
          try
          {
            kvp.Value.Send(message);
          }
          catch(Exception exception)
          {
            // Only the exception message is logged. The caller of Send does not learn which
            // sessions failed.
            coreServer_.LogError(exception.Message);
          }
        }
      }
    }

    /// <summary>
    /// Asks every registered session to disconnect with the same reason. Unlike Send, an exception
    /// from one session is not caught here: it ends the loop and propagates to the caller.
    /// </summary>
    public void Disconnect(Core.Reason reason)
    {
      // Лог
      if (logEvents_)
        coreServer_.LogEvent("Disconnect({0})", reason);

      // Отключаем все сессии
      lock (stateMutex_)
      {
        // This check matches Send: with no started server, no session is touched.
        if (! started_)
          throw new Exception(string.Format("Server is not started : {0}", coreServer_.Name));

        foreach(KeyValuePair<int, Session> kvp in sessionDictionary_)
          kvp.Value.Disconnect(reason);
      }
    }

    // Server logging

    public void LogError(string format, params object[] args)
    {
      // The format string and arguments are passed unchanged to the core server's logger.
      coreServer_.LogError(format, args);
    }

    public void LogWarning(string format, params object[] args)
    {
      coreServer_.LogWarning(format, args);
    }

    public void LogInfo(string format, params object[] args)
    {
      coreServer_.LogWarning(format, args);
    }

    public void LogEvent(string format, params object[] args)
    {
      coreServer_.LogEvent(format, args);
    }

    public void LogState(string format, params object[] args)
    {
      coreServer_.LogState(format, args);
    }

    /// <summary>
    /// Handed straight to the core server. No wrapper state is read or changed.
    /// </summary>
    public void Join()
    {
      coreServer_.Join();
    }

    // Session

    public class Session
    {
      // Constructor

      internal Session(Server server, Core.Server.Session coreSession)
      {
        // Each Session wraps one core session and starts with the server's current event-logging
        // flag. Its processors stay null until OnCoreConnect runs, and Send throws
        // DisconnectedException while they are null.
        server_= server;
        coreSession_= coreSession;
        logEvents_= server.logEvents_;
        data_= null;
        stateMutex_= new object();

        // One reusable event object is built per message type that the state handlers can
        // recognise. A handler stores the received message in the matching object and points
        // event_ at it, so dispatching a message allocates no new event object.
        event_LoginRequest_786_13_= new Event_LoginRequest_786_13(this);
        event_Logout_797_13_= new Event_Logout_797_13(this);
        event_CurrencyTypeListRequest_829_9_= new Event_CurrencyTypeListRequest_829_9(this);
        event_CurrencyListRequest_829_9_= new Event_CurrencyListRequest_829_9(this);
        event_SymbolListRequest_829_9_= new Event_SymbolListRequest_829_9(this);
        event_BriefSymbolListRequest_829_9_= new Event_BriefSymbolListRequest_829_9(this);
        event_SecurityListRequest_829_9_= new Event_SecurityListRequest_829_9(this);
        event_TradingSessionStatusRequest_829_9_= new Event_TradingSessionStatusRequest_829_9(this);
        event_MarketDataSubscribeRequest_829_9_= new Event_MarketDataSubscribeRequest_829_9(this);
        event_MarketDataUnsubscribeRequest_829_9_= new Event_MarketDataUnsubscribeRequest_829_9(this);
        event_MarketDataRequest_829_9_= new Event_MarketDataRequest_829_9(this);
        event_BarSubscribeRequest_829_9_= new Event_BarSubscribeRequest_829_9(this);
        event_BarUnsubscribeRequest_829_9_= new Event_BarUnsubscribeRequest_829_9(this);
        event_OffTimePeriodListRequest_829_9_= new Event_OffTimePeriodListRequest_829_9(this);
        // A null event_ means nothing is waiting to be dispatched. OnCoreReceive dispatches the
        // pending event and clears it after each received message.
        event_= null;
      }

      // Session properties

      public int Id
      {
        // The Id is the key used in the server's session dictionary, so it must stay the same for
        // the whole connection.
        get { return coreSession_.Id; }
      }

      public Guid Guid
      {
        get { return coreSession_.Guid; }
      }

      public bool IsActive
      {
        get { return coreSession_.IsActive; }
      }

      /// <summary>
      /// This is a free slot for the application. Nothing in this class reads or writes it apart
      /// from this property.
      /// </summary>
      public object Data
      {
        get { return data_; }
        set { data_= value; }
      }

      /// <summary>
      /// This per-session flag is overwritten for every registered session whenever
      /// Server.LogEvents is set.
      /// </summary>
      public bool LogEvents
      {
        get { return logEvents_; }
        set { logEvents_= value; }
      }

      /// <summary>
      /// State logging is read from the core session by every processor before it logs a state
      /// name. Changing it affects the next transition.
      /// </summary>
      public bool LogStates
      {
        get { return coreSession_.LogStates; }
        set { coreSession_.LogStates= value; }
      }

      public bool LogMessages
      {
        get { return coreSession_.LogMessages; }
        set { coreSession_.LogMessages= value; }
      }

      public int ClientMajorVersion
      {
        get { return coreSession_.ClientMajorVersion; }
      }

      public int ClientMinorVersion
      {
        get { return coreSession_.ClientMinorVersion; }
      }

      public Guid ClientGuid
      {
        get { return coreSession_.ClientGuid; }
      }

      public IPEndPoint ClientEndPoint
      {
        get { return coreSession_.ClientEndPoint; }
      }

      /// <summary>
      /// Read straight from the core session; nothing in this class uses the value.
      /// </summary>
      public int SendDataLevel
      {
        get { return coreSession_.SendDataLevel; }
      }

      public Core.ServerStatistics Statistics
      {
        get { return coreSession_.Statistics; }
      }

      // Сессия

      public void Disconnect(Core.Reason reason)
      {
        // Лог
        if (logEvents_)
          coreSession_.LogEvent("Disconnect({0})", reason);

        // Отключаемся
        lock (stateMutex_)
        {
          // Disconnect runs under the session lock, so it never overlaps a Send or the processing
          // of a received message on this session.
          coreSession_.Disconnect(reason);
        }
      }

      /// <summary>
      /// Stop is called by Server.Stop while the server lock is held. It only adds the session lock
      /// around the core stop.
      /// </summary>
      public void Stop()
      {
        // Лог
        if (logEvents_)
          coreSession_.LogEvent("Stop()");

        // Разрываем соединение
        lock (stateMutex_)
        {
          coreSession_.Stop();
        }
      }

      /// <summary>
      /// Sends one message after checking it against the session's state machines in a fixed order.
      /// The steps are: session processor preprocess, then preprocess by the request or update
      /// processor that matches the message kind, the core send, that processor's postprocess, and
      /// last the session processor postprocess. Any preprocess may throw
      /// UnexpectedMessageException; then nothing is sent and no state changes. States change only
      /// in postprocess, after the core send has returned.
      /// </summary>
      public void Send(Core.Message message)
      {
        // Лог
        if (logEvents_)
          coreSession_.LogEvent("Send({0})", message.ToString());

        // Отправляем
        lock (stateMutex_)
        {
          // Проверим состояние
          if (ServerProcessor_ == null)
            throw new Core.DisconnectedException(string.Format("Session is not connected : {0}({1})", server_.coreServer_.Name, coreSession_.Guid));

          // Отправляем сообщение через процессор сервера
          ServerProcessor_.PreprocessSend(message);

          // Отправляем сообщение через процессор запросов/ответов
          if (Is.Request(message))
          {
            // A request is looked up by its own Id and a response by its RequestId, so both
            // directions of one exchange share a single processor. A missing entry is created in
            // State_829_9, which accepts no sends.
            QuoteFeed.Request request= Cast.Request(message);
            string requestId= request.Id;

            ServerRequestProcessor processor= null;
            if (! ServerRequestProcessorDictionary_.TryGetValue(requestId, out processor))
            {
              // The new processor is added to the dictionary before its preprocess runs. Whether
              // the send goes ahead is still decided by that processor's current state.
              processor= new ServerRequestProcessor(this, requestId);
              ServerRequestProcessorDictionary_.Add(requestId, processor);
            }

            processor.PreprocessSend(message);
            // The inner processor's postprocess runs only if the core send returned normally. If
            // the core send throws, neither that processor nor the session processor advances.
            coreSession_.Send(message);
            processor.PostprocessSend(message);

            // Completed exchanges are removed so their id can be used again by a later request. An
            // exchange that is still waiting keeps its entry. For example, after a
            // SymbolDownloadBeginReport the processor sits in State_850_17 until
            // SymbolDownloadEndReport or Reject.
            if (processor.Completed)
              ServerRequestProcessorDictionary_.Remove(requestId);
          }
          else if (Is.Response(message))
          {
            // A response is sent through the processor that received the request with the same id.
            // If no exchange is open for that id, the fresh processor in State_829_9 makes
            // preprocess throw.
            QuoteFeed.Response response= Cast.Response(message);
            string requestId= response.RequestId;

            ServerRequestProcessor processor= null;
            if (! ServerRequestProcessorDictionary_.TryGetValue(requestId, out processor))
            {
              processor= new ServerRequestProcessor(this, requestId);
              ServerRequestProcessorDictionary_.Add(requestId, processor);
            }

            processor.PreprocessSend(message);
            coreSession_.Send(message);
            processor.PostprocessSend(message);

            if (processor.Completed)
              ServerRequestProcessorDictionary_.Remove(requestId);
          }

          // Отправляем сообщение через процессор обновлений
          else if (Is.TradingSessionStatusUpdate(message))
          {
            // Trading-session status, market data, compressed blocks, notifications, logout and
            // bars all go through the single update processor. It accepts each of them and stays
            // in State_942_13.
            ServerUpdateProcessor_.PreprocessSend(message);
            coreSession_.Send(message);
            ServerUpdateProcessor_.PostprocessSend(message);
          }
          else if (Is.MarketDataUpdate(message))
          {
            ServerUpdateProcessor_.PreprocessSend(message);
            coreSession_.Send(message);
            ServerUpdateProcessor_.PostprocessSend(message);
          }
          else if (Is.MarketDataUpdateCompressedBlock(message))
          {
            ServerUpdateProcessor_.PreprocessSend(message);
            coreSession_.Send(message);
            ServerUpdateProcessor_.PostprocessSend(message);
          }
          else if (Is.Notification(message))
          {
            ServerUpdateProcessor_.PreprocessSend(message);
            coreSession_.Send(message);
            ServerUpdateProcessor_.PostprocessSend(message);
          }
          else if (Is.Logout(message))
          {
            ServerUpdateProcessor_.PreprocessSend(message);
            coreSession_.Send(message);
            ServerUpdateProcessor_.PostprocessSend(message);
          }
          else if (Is.BarUpdate(message))
          {
            ServerUpdateProcessor_.PreprocessSend(message);
            coreSession_.Send(message);
            ServerUpdateProcessor_.PostprocessSend(message);
          }
          else
          {
            // Any other message kind skips the inner processors. Only the session processor checks
            // it, before and after the send.
            coreSession_.Send(message);
          }

          // Отправляем сообщение через процессор сервера
          ServerProcessor_.PostprocessSend(message);
        }
      }

      // Сессия : методы

      internal void OnCoreConnect()
      {
        // Called once per connection by CoreServerListener, after the session has been registered
        // and stored in the core session's Data. Every exception is swallowed, including those
        // from the application's OnConnect, so none reaches the core callback.
        try
        {
          // The processors are created under the session lock. A Send racing with this call
          // therefore sees either all three null or all three ready.
          lock (stateMutex_)
          {
            // Создаем процессоры
            ServerProcessor_= new ServerProcessor(this);
            // Request processors are kept in a dictionary keyed by request id string. It starts
            // empty and gains entries as requests arrive or responses are sent.
            ServerRequestProcessorDictionary_= new SortedDictionary<string, ServerRequestProcessor>();
            // The session processor starts in State_786_13 and the update processor in
            // State_942_13. From here on, Send no longer throws DisconnectedException.
            ServerUpdateProcessor_= new ServerUpdateProcessor(this);
          }

          // Лог
          if (logEvents_)
            coreSession_.LogEvent("OnConnect()");

          // Уведомляем приложение
          if (server_.listener_ != null)
          {
            try
            {
              // The listener is notified after the processors exist, so OnConnect may call Send.
              // At that point the session is in State_786_13, where every send is rejected, so
              // nothing can go out before login.
              server_.listener_.OnConnect(server_, this);
            }
            catch
            {
            }
          }
        }
        catch
        {
        }
      }

      /// <summary>
      /// Tears the session down in a fixed order. Each processor may add pending contexts to a
      /// shared list, then the processors are discarded, the listener receives the contexts and the
      /// reason, and only then is each context completed. No state class in this code overrides
      /// ProcessDisconnect, so the listener receives an empty array.
      /// </summary>
      internal void OnCoreDisconnect(Core.Reason reason)
      {
        try
        {
          // Контексты
          List<Core.ServerContext> contextList= new List<Core.ServerContext>();

          // Request processors are visited in sorted id order, then the update processor, then the
          // session processor, all under the session lock.
          lock (stateMutex_)
          {
            // Обработка ошибки
            foreach(KeyValuePair<string, ServerRequestProcessor> kvp in ServerRequestProcessorDictionary_)
              kvp.Value.ProcessDisconnect(contextList);
            // After the processors are set to null, any later Send throws DisconnectedException. A
            // message processed after this point would meet null processors, and OnCoreReceive's
            // catch would log the resulting error.
            ServerRequestProcessorDictionary_= null;

            ServerUpdateProcessor_.ProcessDisconnect(contextList);
            ServerUpdateProcessor_= null;

            ServerProcessor_.ProcessDisconnect(contextList);
            ServerProcessor_= null;
          }

          // Лог
          if (logEvents_)
            coreSession_.LogEvent("OnDisconnect({0})", reason);

          // Уведомляем сервер
          if (server_.listener_ != null)
          {
            try
            {
              // The contexts reach the listener before Complete is called on any of them.
              server_.listener_.OnDisconnect(server_, this, contextList.ToArray(), reason);
            }
            catch
            {
            }
          }

          // Обрабатываем контексты
          foreach(Core.ServerContext context in contextList)
          {
            // Уведомление о завершении
            Core.Context coreContext= (Core.Context)context;
            // The explicit cast throws InvalidCastException for an entry that is not a
            // Core.Context. The outer catch then logs it, and the remaining contexts are not
            // completed. A null entry is skipped.
            if (coreContext != null)
              coreContext.Complete();
          }
        }
        catch (Exception exception)
        {
          // Errors are logged on the core session rather than rethrown into the core disconnect
          // callback.
          coreSession_.LogError(exception.Message);
        }
      }

      /// <summary>
      /// Runs a received message through the session processor and then through the processor for
      /// its kind, all under the session lock. Afterwards it either dispatches the typed event a
      /// state set, or, if none was set, passes the raw message to the listener's OnReceive. A
      /// state that rejects the message calls Disconnect on the core session instead of throwing.
      /// Unless that call throws, the remaining steps still run.
      /// </summary>
      internal void OnCoreReceive(Core.Message message)
      {
        try
        {
          lock (stateMutex_)
          {
            // Обработка сервером
            ServerProcessor_.ProcessReceive(message);

            // Обработка запросов
            if (Is.Request(message))
            {
              // For example, after login a SymbolListRequest with Id "7" arrives. The session
              // processor in State_797_13 accepts any request and stays put. A new processor for
              // "7" sets the symbol-list event and moves to State_845_13. After the lock is
              // released, Dispatch calls the listener's OnSymbolListRequest.
              QuoteFeed.Request request= Cast.Request(message);
              string requestId= request.Id;

              ServerRequestProcessor processor= null;
              // A second request that reuses an id whose exchange is still open finds the existing
              // processor. Its waiting state does not override ProcessReceive, so the session is
              // disconnected.
              if (! ServerRequestProcessorDictionary_.TryGetValue(requestId, out processor))
              {
                processor= new ServerRequestProcessor(this, requestId);
                ServerRequestProcessorDictionary_.Add(requestId, processor);
              }

              processor.ProcessReceive(message);

              // None of the request states shown completes an exchange on receipt. Removal here
              // covers only a processor that was already in State_0, and completion normally
              // happens on the send side.
              if (processor.Completed)
                ServerRequestProcessorDictionary_.Remove(requestId);
            }
            else if (Is.Response(message))
            {
              QuoteFeed.Response response= Cast.Response(message);
              string requestId= response.RequestId;

              ServerRequestProcessor processor= null;
              if (! ServerRequestProcessorDictionary_.TryGetValue(requestId, out processor))
              {
                processor= new ServerRequestProcessor(this, requestId);
                ServerRequestProcessorDictionary_.Add(requestId, processor);
              }

              processor.ProcessReceive(message);

              if (processor.Completed)
                ServerRequestProcessorDictionary_.Remove(requestId);
            }

            // Обработка обновлений
            else if (Is.TradingSessionStatusUpdate(message))
            {
              // On receipt the update processor accepts only Logout. A received status update,
              // market data, block, notification or bar disconnects the session through the base
              // state.
              ServerUpdateProcessor_.ProcessReceive(message);
            }
            else if (Is.MarketDataUpdate(message))
            {
              ServerUpdateProcessor_.ProcessReceive(message);
            }
            else if (Is.MarketDataUpdateCompressedBlock(message))
            {
              ServerUpdateProcessor_.ProcessReceive(message);
            }
            else if (Is.Notification(message))
            {
              ServerUpdateProcessor_.ProcessReceive(message);
            }
            else if (Is.Logout(message))
            {
              // A received Logout is checked twice. In State_797_13 the session processor sets the
              // logout event and moves to State_807_17, and here the update processor accepts it
              // and stays in State_942_13.
              ServerUpdateProcessor_.ProcessReceive(message);
            }
            else if (Is.BarUpdate(message))
            {
              ServerUpdateProcessor_.ProcessReceive(message);
            }
          }

          // Диспетчируем событие
          if (event_ != null)
          {
            // Dispatch runs after the session lock is released, so the processors are already in
            // their new states when the handler runs. For example, OnLoginRequest runs with the
            // session processor in State_788_17, so a LoginReport sent from the handler passes and
            // moves it to State_797_13.
            event_.Dispatch();
            // Clearing event_ lets the next received message claim the slot. State handlers only
            // fill the slot while it is null.
            event_= null;
          }
          else
          {
            // Лог
            if (logEvents_)
              coreSession_.LogEvent("OnReceive({0})", message.ToString());

            // Уведомляем приложение
            if (server_.listener_ != null)
            {
              try
              {
                // Messages that set no typed event reach the listener here as raw messages,
                // including ones whose state triggered a disconnect.
                server_.listener_.OnReceive(server_, this, message);
              }
              catch
              {
              }
            }
          }
        }
        catch(Exception exception)
        {
          coreSession_.LogError(exception.Message);
        }
      }

      /// <summary>
      /// Forwards the size value the core reports for a completed send. Exceptions from the
      /// listener are swallowed, and any other failure is logged on the core session.
      /// </summary>
      internal void OnCoreSend(int size)
      {
        try
        {
          // Уведомляем приложение
          if (server_.listener_ != null)
          {
            try
            {
              server_.listener_.OnSend(server_, this, size);
            }
            catch
            {
            }
          }
        }
        catch(Exception exception)
        {
          coreSession_.LogError(exception.Message);
        }
      }

      // Сессия : Query

      public override string ToString()
      {
        // Every processor's ToString embeds this, and so does every UnexpectedMessage text. For a
        // server named Feed it yields Feed(<guid>).
        return string.Format("{0}({1})", server_.Name, coreSession_.Guid);
      }

      // Сессия : Процессор сессии

      class ServerProcessor
      {
        // Состояние процессора

        State state_;

        // Сессия
        readonly Session session_;

        #region Состояния процессора

        /// <summary>
        /// Base of every session-processor state. A send the current state does not list throws
        /// UnexpectedMessageException to the caller of Send, and a receipt it does not list
        /// disconnects the peer. Postprocess and disconnect handling do nothing. Subclasses
        /// override only the directions they allow.
        /// </summary>
        class State
        {
          // Состояния процессора

          internal readonly string name_;

          // Конструктор

          public State(string name)
          {
            name_= name;
          }

          // Состояние процессора : Методы для обработки сообщений

          public virtual void PreprocessSend(Core.Message message, ServerProcessor processor)
          {
            // The text joins processor, state name and message name, e.g. "Feed(<guid>) : Server()
            // : State_786_13 : " followed by the message's Info.Name.
            throw new Core.UnexpectedMessageException(string.Format("{0} : {1} : {2}", processor, name_, message.Info.Name));
          }

          public virtual void PostprocessSend(Core.Message message, ServerProcessor processor)
          {
          }

          public virtual void ProcessReceive(Core.Message message, ServerProcessor processor)
          {
            // Rejected receipts are not thrown back into the core callback. They end the
            // connection with an UnexpectedMessage reason that carries the same text format as the
            // send-side error.
            processor.session_.coreSession_.Disconnect(Core.Reason.UnexpectedMessage(string.Format("{0} : {1} : {2}", processor, name_, message.Info.Name)));
          }

          /// <summary>
          /// Adds nothing to the context list by default. No session-processor state overrides
          /// this.
          /// </summary>
          public virtual void ProcessDisconnect(List<Core.ServerContext> contextList, ServerProcessor processor)
          {
          }

          // Состояние процессора : Query

          public override string ToString()
          {
            return name_;
          }
        }

        // Состояние 0

        static readonly State state_0_= new State("State_0");

        // Состояние : 786_13

        class State_786_13 : State
        {
          /// <summary>
          /// This is the initial state of each connection. Only a received LoginRequest is allowed,
          /// and every send throws because PreprocessSend is not overridden.
          /// </summary>
          public State_786_13() : base("State_786_13")
          {
          }

          public override void ProcessReceive(Core.Message message, ServerProcessor processor)
          {
            if (Is.LoginRequest(message))
            {
              LoginRequest loginRequest= Cast.LoginRequest(message);

              // The event slot is filled only if it is empty. Since the session processor runs
              // first in OnCoreReceive, it normally claims the slot.
              if (processor.session_.event_ == null)
              {
                processor.session_.event_LoginRequest_786_13_.LoginRequest_= loginRequest;
                processor.session_.event_= processor.session_.event_LoginRequest_786_13_;
              }

              // The state advances whether or not the slot was free, so any accepted LoginRequest
              // leads to State_788_17.
              processor.NextState(state_788_17_);
              return;
            }
            else
            {
              base.ProcessReceive(message, processor);
            }
          }
        }

        static readonly State state_786_13_= new State_786_13();

        // Состояние : 788_17

        class State_788_17 : State
        {
          public State_788_17() : base("State_788_17")
          {
          }

          /// <summary>
          /// Here the session waits for the application's answer to the login. Only LoginReport or
          /// LoginReject may be sent, and any received message disconnects because ProcessReceive
          /// is not overridden.
          /// </summary>
          public override void PreprocessSend(Core.Message message, ServerProcessor processor)
          {
            if (Is.LoginReport(message))
              return;
            else if (Is.LoginReject(message))
              return;
            else
              base.PreprocessSend(message, processor);
          }

          public override void PostprocessSend(Core.Message message, ServerProcessor processor)
          {
            if (Is.LoginReport(message))
            {
              // A LoginReport completes the login. From State_797_13 the session accepts requests
              // and may send responses and updates.
              processor.NextState(state_797_13_);
              return;
            }
            else if (Is.LoginReject(message))
            {
              // A LoginReject returns the session to State_786_13, so the client can try another
              // LoginRequest on the same connection.
              processor.NextState(state_786_13_);
              return;
            }
          }
        }

        static readonly State state_788_17_= new State_788_17();

        // Состояние : 797_13

        class State_797_13 : State
        {
          public State_797_13() : base("State_797_13")
          {
          }

          /// <summary>
          /// This is the logged-in state. Responses, the update kinds and Logout may be sent, and
          /// any other send throws.
          /// </summary>
          public override void PreprocessSend(Core.Message message, ServerProcessor processor)
          {
            if (Is.Response(message))
              return;
            else if (Is.TradingSessionStatusUpdate(message))
              return;
            else if (Is.MarketDataUpdate(message))
              return;
            else if (Is.MarketDataUpdateCompressedBlock(message))
              return;
            else if (Is.Notification(message))
              return;
            else if (Is.BarUpdate(message))
              return;
            else if (Is.Logout(message))
              return;
            else
              base.PreprocessSend(message, processor);
          }

          /// <summary>
          /// Every allowed send except Logout keeps the session in State_797_13. Sending Logout
          /// returns to State_786_13, where only a new LoginRequest is accepted.
          /// </summary>
          public override void PostprocessSend(Core.Message message, ServerProcessor processor)
          {
            if (Is.Response(message))
            {
              processor.NextState(state_797_13_);
              return;
            }
            else if (Is.TradingSessionStatusUpdate(message))
            {
              processor.NextState(state_797_13_);
              return;
            }
            else if (Is.MarketDataUpdate(message))
            {
              processor.NextState(state_797_13_);
              return;
            }
            else if (Is.MarketDataUpdateCompressedBlock(message))
            {
              processor.NextState(state_797_13_);
              return;
            }
            else if (Is.Notification(message))
            {
              processor.NextState(state_797_13_);
              return;
            }
            else if (Is.BarUpdate(message))
            {
              processor.NextState(state_797_13_);
              return;
            }
            else if (Is.Logout(message))
            {
              processor.NextState(state_786_13_);
              return;
            }
          }

          /// <summary>
          /// Any request is accepted here without looking at its kind. The request processor for
          /// its id decides whether the kind is known.
          /// </summary>
          public override void ProcessReceive(Core.Message message, ServerProcessor processor)
          {
            if (Is.Request(message))
            {
              processor.NextState(state_797_13_);
              return;
            }
            else if (Is.Logout(message))
            {
              // A client Logout fills the logout event and moves to State_807_17.
              Logout logout= Cast.Logout(message);

              if (processor.session_.event_ == null)
              {
                processor.session_.event_Logout_797_13_.Logout_= logout;
                processor.session_.event_= processor.session_.event_Logout_797_13_;
              }

              processor.NextState(state_807_17_);
              return;
            }
            else
            {
              // Messages that are neither requests nor Logout disconnect the session, including
              // responses and updates sent by the client.
              base.ProcessReceive(message, processor);
            }
          }
        }

        static readonly State state_797_13_= new State_797_13();

        // Состояние : 807_17

        class State_807_17 : State
        {
          public State_807_17() : base("State_807_17")
          {
          }

          /// <summary>
          /// This state follows the client's Logout. The same sends as in State_797_13 are allowed,
          /// but ProcessReceive is not overridden, so any further message from the client
          /// disconnects.
          /// </summary>
          public override void PreprocessSend(Core.Message message, ServerProcessor processor)
          {
            if (Is.Response(message))
              return;
            else if (Is.TradingSessionStatusUpdate(message))
              return;
            else if (Is.MarketDataUpdate(message))
              return;
            else if (Is.MarketDataUpdateCompressedBlock(message))
              return;
            else if (Is.Notification(message))
              return;
            else if (Is.BarUpdate(message))
              return;
            else if (Is.Logout(message))
              return;
            else
              base.PreprocessSend(message, processor);
          }

          public override void PostprocessSend(Core.Message message, ServerProcessor processor)
          {
            if (Is.Response(message))
            {
              processor.NextState(state_807_17_);
              return;
            }
            else if (Is.TradingSessionStatusUpdate(message))
            {
              processor.NextState(state_807_17_);
              return;
            }
            else if (Is.MarketDataUpdate(message))
            {
              processor.NextState(state_807_17_);
              return;
            }
            else if (Is.MarketDataUpdateCompressedBlock(message))
            {
              processor.NextState(state_807_17_);
              return;
            }
            else if (Is.Notification(message))
            {
              processor.NextState(state_807_17_);
              return;
            }
            else if (Is.BarUpdate(message))
            {
              processor.NextState(state_807_17_);
              return;
            }
            else if (Is.Logout(message))
            {
              // A server Logout sent from here ends the cycle and returns to State_786_13.
              processor.NextState(state_786_13_);
              return;
            }
          }
        }

        static readonly State state_807_17_= new State_807_17();

        #endregion // Состояния процессора

        // Состояние процессора : Конструктор

        public ServerProcessor(Session session)
        {
          // Инициализируем сессию
          session_= session;

          // Инициализируем состояние
          state_= state_786_13_;

          // Лог
          if (session_.coreSession_.LogStates)
            session_.coreSession_.LogState(state_.name_);
        }

        // Состояние процессора : Методы для работы с состояниями

        private void NextState(State state)
        {
          // Обновляем состояние
          state_= state;

          // Лог
          if (session_.coreSession_.LogStates)
            session_.coreSession_.LogState(state_.name_);
        }

        #region Состояние процессора : Переходы по состояниям

        // Состояние : 0 : Процессинг завершен

        private void Complete()
        {
          // State_0 is the terminal state, shared by every processor of this type.
          NextState(state_0_);
        }

        #endregion // Состояние процессора : Переходы по состояниям

        // Состояние процессора : Свойства

        public bool Completed
        {
          // Compared by reference because each state is a single shared instance, with no data
          // beyond its name.
          get { return ReferenceEquals(state_, state_0_); }
        }

        // Состояние процессора : Query

        public override string ToString()
        {
          // Used in UnexpectedMessage texts, e.g. "Feed(<guid>) : Server()".
          return string.Format("{0} : Server()", session_);
        }

        // Состояние процессора : Методы для обработки сообщений

        public void PreprocessSend(Core.Message message)
        {
          // Each public method hands the call to the current state object and passes this
          // processor, so the state can reach the session and call NextState.
          state_.PreprocessSend(message, this);
        }

        public void PostprocessSend(Core.Message message)
        {
          state_.PostprocessSend(message, this);
        }

        public void ProcessReceive(Core.Message message)
        {
          state_.ProcessReceive(message, this);
        }

        public void ProcessDisconnect(List<Core.ServerContext> contextList)
        {
          state_.ProcessDisconnect(contextList, this);
        }
      }

      // Сессия : Процессор запросов

      class ServerRequestProcessor
      {
        // Состояние процессора

        State state_;

        // id процессирования в рамках сессии
        string id_;

        // Сессия
        readonly Session session_;

        #region Состояния процессора

        /// <summary>
        /// Base for per-request-id states, with the same rules as the session processor: unlisted
        /// sends throw and unlisted receipts disconnect.
        /// </summary>
        class State
        {
          // Состояния процессора

          internal readonly string name_;

          // Конструктор

          public State(string name)
          {
            name_= name;
          }

          // Состояние процессора : Методы для обработки сообщений

          public virtual void PreprocessSend(Core.Message message, ServerRequestProcessor processor)
          {
            throw new Core.UnexpectedMessageException(string.Format("{0} : {1} : {2}", processor, name_, message.Info.Name));
          }

          public virtual void PostprocessSend(Core.Message message, ServerRequestProcessor processor)
          {
          }

          public virtual void ProcessReceive(Core.Message message, ServerRequestProcessor processor)
          {
            // A disconnect raised here ends the whole session, not just this one exchange.
            processor.session_.coreSession_.Disconnect(Core.Reason.UnexpectedMessage(string.Format("{0} : {1} : {2}", processor, name_, message.Info.Name)));
          }

          public virtual void ProcessDisconnect(List<Core.ServerContext> contextList, ServerRequestProcessor processor)
          {
          }

          // Состояние процессора : Query

          public override string ToString()
          {
            return name_;
          }
        }

        // Состояние 0

        static readonly State state_0_= new State("State_0");

        // Состояние : 829_9

        class State_829_9 : State
        {
          public State_829_9() : base("State_829_9")
          {
          }

          /// <summary>
          /// The first received message for an id decides which exchange it is. Each recognised
          /// request type is stored in its event slot and moves the processor to the state that
          /// waits for the matching report. Any other message disconnects.
          /// </summary>
          public override void ProcessReceive(Core.Message message, ServerRequestProcessor processor)
          {
            if (Is.CurrencyTypeListRequest(message))
            {
              CurrencyTypeListRequest currencyTypeListRequest= Cast.CurrencyTypeListRequest(message);

              // The slot is normally still empty here, because the session processor fills it only
              // for LoginRequest and Logout.
              if (processor.session_.event_ == null)
              {
                processor.session_.event_CurrencyTypeListRequest_829_9_.CurrencyTypeListRequest_= currencyTypeListRequest;
                processor.session_.event_= processor.session_.event_CurrencyTypeListRequest_829_9_;
              }

              // For example, a CurrencyTypeListRequest with Id "3" moves to State_831_13. The
              // application then sends a CurrencyTypeListReport or a Reject with RequestId "3",
              // and either one completes the exchange.
              processor.NextState(state_831_13_);
              return;
            }
            else if (Is.CurrencyListRequest(message))
            {
              CurrencyListRequest currencyListRequest= Cast.CurrencyListRequest(message);

              if (processor.session_.event_ == null)
              {
                processor.session_.event_CurrencyListRequest_829_9_.CurrencyListRequest_= currencyListRequest;
                processor.session_.event_= processor.session_.event_CurrencyListRequest_829_9_;
              }

              processor.NextState(state_838_13_);
              return;
            }
            else if (Is.SymbolListRequest(message))
            {
              SymbolListRequest symbolListRequest= Cast.SymbolListRequest(message);

              if (processor.session_.event_ == null)
              {
                processor.session_.event_SymbolListRequest_829_9_.SymbolListRequest_= symbolListRequest;
                processor.session_.event_= processor.session_.event_SymbolListRequest_829_9_;
              }

              processor.NextState(state_845_13_);
              return;
            }
            else if (Is.BriefSymbolListRequest(message))
            {
              BriefSymbolListRequest briefSymbolListRequest= Cast.BriefSymbolListRequest(message);

              if (processor.session_.event_ == null)
              {
                processor.session_.event_BriefSymbolListRequest_829_9_.BriefSymbolListRequest_= briefSymbolListRequest;
                processor.session_.event_= processor.session_.event_BriefSymbolListRequest_829_9_;
              }

              processor.NextState(state_863_13_);
              return;
            }
            else if (Is.SecurityListRequest(message))
            {
              SecurityListRequest securityListRequest= Cast.SecurityListRequest(message);

              if (processor.session_.event_ == null)
              {
                processor.session_.event_SecurityListRequest_829_9_.SecurityListRequest_= securityListRequest;
                processor.session_.event_= processor.session_.event_SecurityListRequest_829_9_;
              }

              processor.NextState(state_872_13_);
              return;
            }
            else if (Is.TradingSessionStatusRequest(message))
            {
              TradingSessionStatusRequest tradingSessionStatusRequest= Cast.TradingSessionStatusRequest(message);

              if (processor.session_.event_ == null)
              {
                processor.session_.event_TradingSessionStatusRequest_829_9_.TradingSessionStatusRequest_= tradingSessionStatusRequest;
                processor.session_.event_= processor.session_.event_TradingSessionStatusRequest_829_9_;
              }

              processor.NextState(state_881_13_);
              return;
            }
            else if (Is.MarketDataSubscribeRequest(message))
            {
              MarketDataSubscribeRequest marketDataSubscribeRequest= Cast.MarketDataSubscribeRequest(message);

              if (processor.session_.event_ == null)
              {
                processor.session_.event_MarketDataSubscribeRequest_829_9_.MarketDataSubscribeRequest_= marketDataSubscribeRequest;
                processor.session_.event_= processor.session_.event_MarketDataSubscribeRequest_829_9_;
              }

              processor.NextState(state_888_13_);
              return;
            }
            else if (Is.MarketDataUnsubscribeRequest(message))
            {
              MarketDataUnsubscribeRequest marketDataUnsubscribeRequest= Cast.MarketDataUnsubscribeRequest(message);

              if (processor.session_.event_ == null)
              {
                processor.session_.event_MarketDataUnsubscribeRequest_829_9_.MarketDataUnsubscribeRequest_= marketDataUnsubscribeRequest;
                processor.session_.event_= processor.session_.event_MarketDataUnsubscribeRequest_829_9_;
              }

              processor.NextState(state_895_13_);
              return;
            }
            else if (Is.MarketDataRequest(message))
            {
              MarketDataRequest marketDataRequest= Cast.MarketDataRequest(message);

              if (processor.session_.event_ == null)
              {
                processor.session_.event_MarketDataRequest_829_9_.MarketDataRequest_= marketDataRequest;
                processor.session_.event_= processor.session_.event_MarketDataRequest_829_9_;
              }

              processor.NextState(state_902_13_);
              return;
            }
            else if (Is.BarSubscribeRequest(message))
            {
              BarSubscribeRequest barSubscribeRequest= Cast.BarSubscribeRequest(message);

              if (processor.session_.event_ == null)
              {
                processor.session_.event_BarSubscribeRequest_829_9_.BarSubscribeRequest_= barSubscribeRequest;
                processor.session_.event_= processor.session_.event_BarSubscribeRequest_829_9_;
              }

              processor.NextState(state_909_13_);
              return;
            }
            else if (Is.BarUnsubscribeRequest(message))
            {
              BarUnsubscribeRequest barUnsubscribeRequest= Cast.BarUnsubscribeRequest(message);

              if (processor.session_.event_ == null)
              {
                processor.session_.event_BarUnsubscribeRequest_829_9_.BarUnsubscribeRequest_= barUnsubscribeRequest;
                processor.session_.event_= processor.session_.event_BarUnsubscribeRequest_829_9_;
              }

              processor.NextState(state_916_13_);
              return;
            }
            else if (Is.OffTimePeriodListRequest(message))
            {
              OffTimePeriodListRequest offTimePeriodListRequest= Cast.OffTimePeriodListRequest(message);

              if (processor.session_.event_ == null)
              {
                processor.session_.event_OffTimePeriodListRequest_829_9_.OffTimePeriodListRequest_= offTimePeriodListRequest;
                processor.session_.event_= processor.session_.event_OffTimePeriodListRequest_829_9_;
              }

              processor.NextState(state_923_13_);
              return;
            }
            else
            {
              // An unrecognised first message, or a second message arriving while still in this
              // state, disconnects the session.
              base.ProcessReceive(message, processor);
            }
          }
        }

        static readonly State state_829_9_= new State_829_9();

        // Состояние : 831_13

        class State_831_13 : State
        {
          public State_831_13() : base("State_831_13")
          {
          }

          /// <summary>
          /// Waiting states like this one accept exactly one matching report or a Reject on send.
          /// Receiving anything for this id disconnects the session.
          /// </summary>
          public override void PreprocessSend(Core.Message message, ServerRequestProcessor processor)
          {
            if (Is.CurrencyTypeListReport(message))
              return;
            else if (Is.Reject(message))
              return;
            else
              base.PreprocessSend(message, processor);
          }

          public override void PostprocessSend(Core.Message message, ServerRequestProcessor processor)
          {
            if (Is.CurrencyTypeListReport(message))
            {
              // Completing moves the processor to State_0. Session.Send then removes it from the
              // dictionary after postprocess.
              processor.Complete();
              return;
            }
            else if (Is.Reject(message))
            {
              processor.Complete();
              return;
            }
          }
        }

        static readonly State state_831_13_= new State_831_13();

        // Состояние : 838_13

        class State_838_13 : State
        {
          public State_838_13() : base("State_838_13")
          {
          }

          /// <summary>
          /// Same single-answer pattern for the currency list: CurrencyListReport or Reject ends
          /// the exchange.
          /// </summary>
          public override void PreprocessSend(Core.Message message, ServerRequestProcessor processor)
          {
            if (Is.CurrencyListReport(message))
              return;
            else if (Is.Reject(message))
              return;
            else
              base.PreprocessSend(message, processor);
          }

          public override void PostprocessSend(Core.Message message, ServerRequestProcessor processor)
          {
            if (Is.CurrencyListReport(message))
            {
              processor.Complete();
              return;
            }
            else if (Is.Reject(message))
            {
              processor.Complete();
              return;
            }
          }
        }

        static readonly State state_838_13_= new State_838_13();

        // Состояние : 845_13

        class State_845_13 : State
        {
          public State_845_13() : base("State_845_13")
          {
          }

          /// <summary>
          /// The symbol list can be answered in one step with SymbolListReport, or opened as a
          /// download with SymbolDownloadBeginReport. A Reject ends it either way.
          /// </summary>
          public override void PreprocessSend(Core.Message message, ServerRequestProcessor processor)
          {
            if (Is.SymbolListReport(message))
              return;
            else if (Is.SymbolDownloadBeginReport(message))
              return;
            else if (Is.Reject(message))
              return;
            else
              base.PreprocessSend(message, processor);
          }

          public override void PostprocessSend(Core.Message message, ServerRequestProcessor processor)
          {
            if (Is.SymbolListReport(message))
            {
              processor.Complete();
              return;
            }
            else if (Is.SymbolDownloadBeginReport(message))
            {
              // A download begin keeps the exchange open in State_850_17, so the parts that follow
              // are accepted under the same request id.
              processor.NextState(state_850_17_);
              return;
            }
            else if (Is.Reject(message))
            {
              processor.Complete();
              return;
            }
          }
        }

        static readonly State state_845_13_= new State_845_13();

        // Состояние : 850_17

        class State_850_17 : State
        {
          public State_850_17() : base("State_850_17")
          {
          }

          /// <summary>
          /// A download is in progress: any number of SymbolDownloadReport messages, then
          /// SymbolDownloadEndReport or Reject. For example, Begin, Report, Report, End moves
          /// through 845_13, 850_17, 850_17, 850_17, State_0.
          /// </summary>
          public override void PreprocessSend(Core.Message message, ServerRequestProcessor processor)
          {
            if (Is.SymbolDownloadReport(message))
              return;
            else if (Is.SymbolDownloadEndReport(message))
              return;
            else if (Is.Reject(message))
              return;
            else
              base.PreprocessSend(message, processor);
          }

          public override void PostprocessSend(Core.Message message, ServerRequestProcessor processor)
          {
            if (Is.SymbolDownloadReport(message))
            {
              // Re-entering the same state still goes through NextState, so with state logging on
              // each part logs State_850_17 again.
              processor.NextState(state_850_17_);
              return;
            }
            else if (Is.SymbolDownloadEndReport(message))
            {
              processor.Complete();
              return;
            }
            else if (Is.Reject(message))
            {
              processor.Complete();
              return;
            }
          }
        }

        static readonly State state_850_17_= new State_850_17();

        // Состояние : 863_13

        class State_863_13 : State
        {
          public State_863_13() : base("State_863_13")
          {
          }

          /// <summary>
          /// Single-answer pattern for the brief symbol list; unlike the full list, it has no
          /// download path.
          /// </summary>
          public override void PreprocessSend(Core.Message message, ServerRequestProcessor processor)
          {
            if (Is.BriefSymbolListReport(message))
              return;
            else if (Is.Reject(message))
              return;
            else
              base.PreprocessSend(message, processor);
          }

          public override void PostprocessSend(Core.Message message, ServerRequestProcessor processor)
          {
            if (Is.BriefSymbolListReport(message))
            {
              processor.Complete();
              return;
            }
            else if (Is.Reject(message))
            {
              processor.Complete();
              return;
            }
          }
        }

        static readonly State state_863_13_= new State_863_13();

        // Состояние : 872_13

        class State_872_13 : State
        {
          public State_872_13() : base("State_872_13")
          {
          }

          /// <summary>
          /// Single-answer pattern for the security list: SecurityListReport or Reject.
          /// </summary>
          public override void PreprocessSend(Core.Message message, ServerRequestProcessor processor)
          {
            if (Is.SecurityListReport(message))
              return;
            else if (Is.Reject(message))
              return;
            else
              base.PreprocessSend(message, processor);
          }

          public override void PostprocessSend(Core.Message message, ServerRequestProcessor processor)
          {
            if (Is.SecurityListReport(message))
            {
              processor.Complete();
              return;
            }
            else if (Is.Reject(message))
            {
              processor.Complete();
              return;
            }
          }
        }

        static readonly State state_872_13_= new State_872_13();

        // Состояние : 881_13

        class State_881_13 : State
        {
          public State_881_13() : base("State_881_13")
          {
          }

          /// <summary>
          /// Single-answer pattern for the trading-session status request. The unsolicited status
          /// updates go through the update processor, not this one.
          /// </summary>
          public override void PreprocessSend(Core.Message message, ServerRequestProcessor processor)
          {
            if (Is.TradingSessionStatusReport(message))
              return;
            else if (Is.Reject(message))
              return;
            else
              base.PreprocessSend(message, processor);
          }

          public override void PostprocessSend(Core.Message message, ServerRequestProcessor processor)
          {
            if (Is.TradingSessionStatusReport(message))
            {
              processor.Complete();
              return;
            }
            else if (Is.Reject(message))
            {
              processor.Complete();
              return;
            }
          }
        }

        static readonly State state_881_13_= new State_881_13();

        // Состояние : 888_13

        class State_888_13 : State
        {
          public State_888_13() : base("State_888_13")
          {
          }

          /// <summary>
          /// A market-data subscription is complete once its report or a Reject is sent. The market
          /// data that follows is sent as updates through the update processor.
          /// </summary>
          public override void PreprocessSend(Core.Message message, ServerRequestProcessor processor)
          {
            if (Is.MarketDataSubscribeReport(message))
              return;
            else if (Is.Reject(message))
              return;
            else
              base.PreprocessSend(message, processor);
          }

          public override void PostprocessSend(Core.Message message, ServerRequestProcessor processor)
          {
            if (Is.MarketDataSubscribeReport(message))
            {
              processor.Complete();
              return;
            }
            else if (Is.Reject(message))
            {
              processor.Complete();
              return;
            }
          }
        }

        static readonly State state_888_13_= new State_888_13();

        // Состояние : 895_13

        class State_895_13 : State
        {
          public State_895_13() : base("State_895_13")
          {
          }

          /// <summary>
          /// An unsubscribe is a separate exchange with its own id, completed by its report or a
          /// Reject.
          /// </summary>
          public override void PreprocessSend(Core.Message message, ServerRequestProcessor processor)
          {
            if (Is.MarketDataUnsubscribeReport(message))
              return;
            else if (Is.Reject(message))
              return;
            else
              base.PreprocessSend(message, processor);
          }

          public override void PostprocessSend(Core.Message message, ServerRequestProcessor processor)
          {
            if (Is.MarketDataUnsubscribeReport(message))
            {
              processor.Complete();
              return;
            }
            else if (Is.Reject(message))
            {
              processor.Complete();
              return;
            }
          }
        }

        static readonly State state_895_13_= new State_895_13();

        // Состояние : 902_13

        class State_902_13 : State
        {
          public State_902_13() : base("State_902_13")
          {
          }

          /// <summary>
          /// The one-off market-data request is answered by a single MarketDataReport or a Reject.
          /// </summary>
          public override void PreprocessSend(Core.Message message, ServerRequestProcessor processor)
          {
            if (Is.MarketDataReport(message))
              return;
            else if (Is.Reject(message))
              return;
            else
              base.PreprocessSend(message, processor);
          }

          public override void PostprocessSend(Core.Message message, ServerRequestProcessor processor)
          {
            if (Is.MarketDataReport(message))
            {
              processor.Complete();
              return;
            }
            else if (Is.Reject(message))
            {
              processor.Complete();
              return;
            }
          }
        }

        static readonly State state_902_13_= new State_902_13();

        // Состояние : 909_13

        class State_909_13 : State
        {
          public State_909_13() : base("State_909_13")
          {
          }

          /// <summary>
          /// Bar subscriptions follow the subscribe pattern. Later BarUpdate messages go through
          /// the update processor.
          /// </summary>
          public override void PreprocessSend(Core.Message message, ServerRequestProcessor processor)
          {
            if (Is.BarSubscribeReport(message))
              return;
            else if (Is.Reject(message))
              return;
            else
              base.PreprocessSend(message, processor);
          }

          public override void PostprocessSend(Core.Message message, ServerRequestProcessor processor)
          {
            if (Is.BarSubscribeReport(message))
            {
              processor.Complete();
              return;
            }
            else if (Is.Reject(message))
            {
              processor.Complete();
              return;
            }
          }
        }

        static readonly State state_909_13_= new State_909_13();

        // Состояние : 916_13

        class State_916_13 : State
        {
          public State_916_13() : base("State_916_13")
          {
          }

          /// <summary>
          /// A bar unsubscribe is completed by its report or a Reject.
          /// </summary>
          public override void PreprocessSend(Core.Message message, ServerRequestProcessor processor)
          {
            if (Is.BarUnsubscribeReport(message))
              return;
            else if (Is.Reject(message))
              return;
            else
              base.PreprocessSend(message, processor);
          }

          public override void PostprocessSend(Core.Message message, ServerRequestProcessor processor)
          {
            if (Is.BarUnsubscribeReport(message))
            {
              processor.Complete();
              return;
            }
            else if (Is.Reject(message))
            {
              processor.Complete();
              return;
            }
          }
        }

        static readonly State state_916_13_= new State_916_13();

        // Состояние : 923_13

        class State_923_13 : State
        {
          public State_923_13() : base("State_923_13")
          {
          }

          /// <summary>
          /// The off-time period list is answered by one OffTimePeriodListReport or a Reject.
          /// </summary>
          public override void PreprocessSend(Core.Message message, ServerRequestProcessor processor)
          {
            if (Is.OffTimePeriodListReport(message))
              return;
            else if (Is.Reject(message))
              return;
            else
              base.PreprocessSend(message, processor);
          }

          public override void PostprocessSend(Core.Message message, ServerRequestProcessor processor)
          {
            if (Is.OffTimePeriodListReport(message))
            {
              processor.Complete();
              return;
            }
            else if (Is.Reject(message))
            {
              processor.Complete();
              return;
            }
          }
        }

        static readonly State state_923_13_= new State_923_13();

        #endregion // Состояния процессора

        // Состояние процессора : Конструктор

        public ServerRequestProcessor(Session session, string id)
        {
          // Инициализируем сессию
          session_= session;

          // Инициализируем id процессирования
          id_= id;

          // Инициализируем состояние
          state_= state_829_9_;

          // Лог
          if (session_.coreSession_.LogStates)
            session_.coreSession_.LogState(state_.name_);
        }

        // Состояние процессора : Методы для работы с состояниями

        private void NextState(State state)
        {
          // Обновляем состояние
          state_= state;

          // Лог
          if (session_.coreSession_.LogStates)
            session_.coreSession_.LogState(state_.name_);
        }

        #region Состояние процессора : Переходы по состояниям

        // Состояние : 0 : Процессинг завершен

        private void Complete()
        {
          NextState(state_0_);
        }

        #endregion // Состояние процессора : Переходы по состояниям

        // Состояние процессора : Свойства

        public bool Completed
        {
          get { return ReferenceEquals(state_, state_0_); }
        }

        // Состояние процессора : Query

        public override string ToString()
        {
          // Includes the request id, so an UnexpectedMessage text names the exchange, e.g.
          // "Feed(<guid>) : ServerRequest(7)".
          return string.Format("{0} : ServerRequest({1})", session_, id_);
        }

        // Состояние процессора : Методы для обработки сообщений

        public void PreprocessSend(Core.Message message)
        {
          state_.PreprocessSend(message, this);
        }

        public void PostprocessSend(Core.Message message)
        {
          state_.PostprocessSend(message, this);
        }

        public void ProcessReceive(Core.Message message)
        {
          state_.ProcessReceive(message, this);
        }

        public void ProcessDisconnect(List<Core.ServerContext> contextList)
        {
          state_.ProcessDisconnect(contextList, this);
        }
      }

      // Сессия : Процессор обновлений

      class ServerUpdateProcessor
      {
        // Состояние процессора

        State state_;

        // Сессия
        readonly Session session_;

        #region Состояния процессора

        /// <summary>
        /// Base for the update processor's states, with the same throw-on-send and
        /// disconnect-on-receive defaults.
        /// </summary>
        class State
        {
          // Состояния процессора

          internal readonly string name_;

          // Конструктор

          public State(string name)
          {
            name_= name;
          }

          // Состояние процессора : Методы для обработки сообщений

          public virtual void PreprocessSend(Core.Message message, ServerUpdateProcessor processor)
          {
            throw new Core.UnexpectedMessageException(string.Format("{0} : {1} : {2}", processor, name_, message.Info.Name));
          }

          public virtual void PostprocessSend(Core.Message message, ServerUpdateProcessor processor)
          {
          }

          public virtual void ProcessReceive(Core.Message message, ServerUpdateProcessor processor)
          {
            processor.session_.coreSession_.Disconnect(Core.Reason.UnexpectedMessage(string.Format("{0} : {1} : {2}", processor, name_, message.Info.Name)));
          }

          public virtual void ProcessDisconnect(List<Core.ServerContext> contextList, ServerUpdateProcessor processor)
          {
          }

          // Состояние процессора : Query

          public override string ToString()
          {
            return name_;
          }
        }

        // Состояние 0

        static readonly State state_0_= new State("State_0");

        // Состояние : 942_13

        class State_942_13 : State
        {
          public State_942_13() : base("State_942_13")
          {
          }

          /// <summary>
          /// This is the update processor's only state. It accepts every unsolicited outgoing kind
          /// and loops back to itself, so the processor stays here for the life of the connection.
          /// </summary>
          public override void PreprocessSend(Core.Message message, ServerUpdateProcessor processor)
          {
            if (Is.TradingSessionStatusUpdate(message))
              return;
            else if (Is.MarketDataUpdate(message))
              return;
            else if (Is.MarketDataUpdateCompressedBlock(message))
              return;
            else if (Is.Notification(message))
              return;
            else if (Is.Logout(message))
              return;
            else if (Is.BarUpdate(message))
              return;
            else
              base.PreprocessSend(message, processor);
          }

          /// <summary>
          /// Each postprocess re-enters State_942_13. Its only visible effect is a state log line
          /// when state logging is on.
          /// </summary>
          public override void PostprocessSend(Core.Message message, ServerUpdateProcessor processor)
          {
            if (Is.TradingSessionStatusUpdate(message))
            {
              processor.NextState(state_942_13_);
              return;
            }
            else if (Is.MarketDataUpdate(message))
            {
              processor.NextState(state_942_13_);
              return;
            }
            else if (Is.MarketDataUpdateCompressedBlock(message))
            {
              processor.NextState(state_942_13_);
              return;
            }
            else if (Is.Notification(message))
            {
              processor.NextState(state_942_13_);
              return;
            }
            else if (Is.Logout(message))
            {
              processor.NextState(state_942_13_);
              return;
            }
            else if (Is.BarUpdate(message))
            {
              processor.NextState(state_942_13_);
              return;
            }
          }

          public override void ProcessReceive(Core.Message message, ServerUpdateProcessor processor)
          {
            // Only an incoming Logout passes, since no update kind is accepted from the client.
            if (Is.Logout(message))
            {
              processor.NextState(state_942_13_);
              return;
            }
            else
            {
              base.ProcessReceive(message, processor);
            }
          }
        }

        static readonly State state_942_13_= new State_942_13();

        #endregion // Состояния процессора

        // Состояние процессора : Конструктор

        public ServerUpdateProcessor(Session session)
        {
          // Инициализируем сессию
          session_= session;

          // Инициализируем состояние
          state_= state_942_13_;

          // Лог
          if (session_.coreSession_.LogStates)
            session_.coreSession_.LogState(state_.name_);
        }

        // Состояние процессора : Методы для работы с состояниями

        private void NextState(State state)
        {
          // Обновляем состояние
          state_= state;

          // Лог
          if (session_.coreSession_.LogStates)
            session_.coreSession_.LogState(state_.name_);
        }

        #region Состояние процессора : Переходы по состояниям

        // Состояние : 0 : Процессинг завершен

        private void Complete()
        {
          NextState(state_0_);
        }

        #endregion // Состояние процессора : Переходы по состояниям

        // Состояние процессора : Свойства

        public bool Completed
        {
          // Compared by reference against this processor's own State_0 instance.
          get { return ReferenceEquals(state_, state_0_); }
        }

        // Состояние процессора : Query

        public override string ToString()
        {
          // Used in UnexpectedMessage texts, e.g. "Feed(<guid>) : ServerUpdate()".
          return string.Format("{0} : ServerUpdate()", session_);
        }

        // Состояние процессора : Методы для обработки сообщений

        public void PreprocessSend(Core.Message message)
        {
          state_.PreprocessSend(message, this);
        }

        public void PostprocessSend(Core.Message message)
        {
          state_.PostprocessSend(message, this);
        }

        public void ProcessReceive(Core.Message message)
        {
          state_.ProcessReceive(message, this);
        }

        public void ProcessDisconnect(List<Core.ServerContext> contextList)
        {
          state_.ProcessDisconnect(contextList, this);
        }
      }

      // Сессия : Диспетчируемое событие

      abstract class Event
      {
        // Диспетчируемое событие

        public abstract void Dispatch();

        // Сессия

        protected Session session_;

        /// <summary>
        /// Each event keeps its session, so Dispatch can reach the server's listener and the
        /// session's event-logging flag.
        /// </summary>
        public Event(Session session)
        {
          // Сессия
          session_= session;
        }
      }

      /// <summary>
      /// Carries one received LoginRequest from the receive path to the listener. State_786_13
      /// fills it, and OnCoreReceive dispatches it after releasing the session lock.
      /// </summary>
      class Event_LoginRequest_786_13 : Event
      {
        // Диспетчируемое событие

        public LoginRequest LoginRequest_;

        public Event_LoginRequest_786_13(Session session) : base(session)
        {
        }

        /// <summary>
        /// Logs the event, then calls the listener inside a catch-all so handler errors never reach
        /// the core receive path. Finally it replaces the field with an empty LoginRequest, so this
        /// reusable object no longer refers to the received message.
        /// </summary>
        public override void Dispatch()
        {
          // Лог
          if (session_.logEvents_)
            session_.coreSession_.LogEvent("OnLoginRequest({0})", LoginRequest_.ToString());

          // Уведомляем детей
          if (session_.server_.listener_ != null)
          {
            try
            {
              // The listener receives the message object that was received, not a copy made here.
              session_.server_.listener_.OnLoginRequest(session_.server_, session_, LoginRequest_);
            }
            catch
            {
            }
          }

          // Освобождаем сообщение
          LoginRequest_= new LoginRequest();
        }
      }

      /// <summary>
      /// Carries a received Logout. State_797_13 fills it, and it is dispatched the same way as the
      /// login event.
      /// </summary>
      class Event_Logout_797_13 : Event
      {
        // Диспетчируемое событие

        public Logout Logout_;

        public Event_Logout_797_13(Session session) : base(session)
        {
        }

        public override void Dispatch()
        {
          // Лог
          if (session_.logEvents_)
            session_.coreSession_.LogEvent("OnLogout({0})", Logout_.ToString());

          // Уведомляем детей
          if (session_.server_.listener_ != null)
          {
            try
            {
              session_.server_.listener_.OnLogout(session_.server_, session_, Logout_);
            }
            catch
            {
            }
          }

          // Освобождаем сообщение
          Logout_= new Logout();
        }
      }

      /// <summary>
      /// The currency type list event is filled by State_829_9 of the request processor that owns
      /// the request's id.
      /// </summary>
      class Event_CurrencyTypeListRequest_829_9 : Event
      {
        // Диспетчируемое событие

        public CurrencyTypeListRequest CurrencyTypeListRequest_;

        public Event_CurrencyTypeListRequest_829_9(Session session) : base(session)
        {
        }

        public override void Dispatch()
        {
          // Лог
          if (session_.logEvents_)
            session_.coreSession_.LogEvent("OnCurrencyTypeListRequest({0})", CurrencyTypeListRequest_.ToString());

          // Уведомляем детей
          if (session_.server_.listener_ != null)
          {
            try
            {
              session_.server_.listener_.OnCurrencyTypeListRequest(session_.server_, session_, CurrencyTypeListRequest_);
            }
            catch
            {
            }
          }

          // Освобождаем сообщение
          CurrencyTypeListRequest_= new CurrencyTypeListRequest();
        }
      }

      /// <summary>
      /// Same dispatch shape for CurrencyListRequest: log, call the listener, swallow errors, then
      /// reset the field.
      /// </summary>
      class Event_CurrencyListRequest_829_9 : Event
      {
        // Диспетчируемое событие

        public CurrencyListRequest CurrencyListRequest_;

        public Event_CurrencyListRequest_829_9(Session session) : base(session)
        {
        }

        public override void Dispatch()
        {
          // Лог
          if (session_.logEvents_)
            session_.coreSession_.LogEvent("OnCurrencyListRequest({0})", CurrencyListRequest_.ToString());

          // Уведомляем детей
          if (session_.server_.listener_ != null)
          {
            try
            {
              session_.server_.listener_.OnCurrencyListRequest(session_.server_, session_, CurrencyListRequest_);
            }
            catch
            {
            }
          }

          // Освобождаем сообщение
          CurrencyListRequest_= new CurrencyListRequest();
        }
      }

      /// <summary>
      /// Raised for SymbolListRequest. The handler's reply decides whether the exchange ends at
      /// once or opens a download.
      /// </summary>
      class Event_SymbolListRequest_829_9 : Event
      {
        // Диспетчируемое событие

        public SymbolListRequest SymbolListRequest_;

        public Event_SymbolListRequest_829_9(Session session) : base(session)
        {
        }

        public override void Dispatch()
        {
          // Лог
          if (session_.logEvents_)
            session_.coreSession_.LogEvent("OnSymbolListRequest({0})", SymbolListRequest_.ToString());

          // Уведомляем детей
          if (session_.server_.listener_ != null)
          {
            try
            {
              session_.server_.listener_.OnSymbolListRequest(session_.server_, session_, SymbolListRequest_);
            }
            catch
            {
            }
          }

          // Освобождаем сообщение
          SymbolListRequest_= new SymbolListRequest();
        }
      }

      /// <summary>
      /// Raised for BriefSymbolListRequest, which State_863_13 then waits to answer.
      /// </summary>
      class Event_BriefSymbolListRequest_829_9 : Event
      {
        // Диспетчируемое событие

        public BriefSymbolListRequest BriefSymbolListRequest_;

        public Event_BriefSymbolListRequest_829_9(Session session) : base(session)
        {
        }

        public override void Dispatch()
        {
          // Лог
          if (session_.logEvents_)
            session_.coreSession_.LogEvent("OnBriefSymbolListRequest({0})", BriefSymbolListRequest_.ToString());

          // Уведомляем детей
          if (session_.server_.listener_ != null)
          {
            try
            {
              session_.server_.listener_.OnBriefSymbolListRequest(session_.server_, session_, BriefSymbolListRequest_);
            }
            catch
            {
            }
          }

          // Освобождаем сообщение
          BriefSymbolListRequest_= new BriefSymbolListRequest();
        }
      }

      /// <summary>
      /// Raised for SecurityListRequest, which State_872_13 then waits to answer.
      /// </summary>
      class Event_SecurityListRequest_829_9 : Event
      {
        // Диспетчируемое событие

        public SecurityListRequest SecurityListRequest_;

        public Event_SecurityListRequest_829_9(Session session) : base(session)
        {
        }

        public override void Dispatch()
        {
          // Лог
          if (session_.logEvents_)
            session_.coreSession_.LogEvent("OnSecurityListRequest({0})", SecurityListRequest_.ToString());

          // Уведомляем детей
          if (session_.server_.listener_ != null)
          {
            try
            {
              session_.server_.listener_.OnSecurityListRequest(session_.server_, session_, SecurityListRequest_);
            }
            catch
            {
            }
          }

          // Освобождаем сообщение
          SecurityListRequest_= new SecurityListRequest();
        }
      }

      /// <summary>
      /// Raised for TradingSessionStatusRequest, which State_881_13 then waits to answer.
      /// </summary>
      class Event_TradingSessionStatusRequest_829_9 : Event
      {
        // Диспетчируемое событие

        public TradingSessionStatusRequest TradingSessionStatusRequest_;

        public Event_TradingSessionStatusRequest_829_9(Session session) : base(session)
        {
        }

        public override void Dispatch()
        {
          // Лог
          if (session_.logEvents_)
            session_.coreSession_.LogEvent("OnTradingSessionStatusRequest({0})", TradingSessionStatusRequest_.ToString());

          // Уведомляем детей
          if (session_.server_.listener_ != null)
          {
            try
            {
              session_.server_.listener_.OnTradingSessionStatusRequest(session_.server_, session_, TradingSessionStatusRequest_);
            }
            catch
            {
            }
          }

          // Освобождаем сообщение
          TradingSessionStatusRequest_= new TradingSessionStatusRequest();
        }
      }

      /// <summary>
      /// Raised for MarketDataSubscribeRequest. The handler is expected to answer with a subscribe
      /// report or a Reject for the same id.
      /// </summary>
      class Event_MarketDataSubscribeRequest_829_9 : Event
      {
        // Диспетчируемое событие

        public MarketDataSubscribeRequest MarketDataSubscribeRequest_;

        public Event_MarketDataSubscribeRequest_829_9(Session session) : base(session)
        {
        }

        public override void Dispatch()
        {
          // Лог
          if (session_.logEvents_)
            session_.coreSession_.LogEvent("OnMarketDataSubscribeRequest({0})", MarketDataSubscribeRequest_.ToString());

          // Уведомляем детей
          if (session_.server_.listener_ != null)
          {
            try
            {
              session_.server_.listener_.OnMarketDataSubscribeRequest(session_.server_, session_, MarketDataSubscribeRequest_);
            }
            catch
            {
            }
          }

          // Освобождаем сообщение
          MarketDataSubscribeRequest_= new MarketDataSubscribeRequest();
        }
      }

      /// <summary>
      /// Raised for MarketDataUnsubscribeRequest, which State_895_13 then waits to answer.
      /// </summary>
      class Event_MarketDataUnsubscribeRequest_829_9 : Event
      {
        // Диспетчируемое событие

        public MarketDataUnsubscribeRequest MarketDataUnsubscribeRequest_;

        public Event_MarketDataUnsubscribeRequest_829_9(Session session) : base(session)
        {
        }

        public override void Dispatch()
        {
          // Лог
          if (session_.logEvents_)
            session_.coreSession_.LogEvent("OnMarketDataUnsubscribeRequest({0})", MarketDataUnsubscribeRequest_.ToString());

          // Уведомляем детей
          if (session_.server_.listener_ != null)
          {
            try
            {
              session_.server_.listener_.OnMarketDataUnsubscribeRequest(session_.server_, session_, MarketDataUnsubscribeRequest_);
            }
            catch
            {
            }
          }

          // Освобождаем сообщение
          MarketDataUnsubscribeRequest_= new MarketDataUnsubscribeRequest();
        }
      }

      /// <summary>
      /// Raised for MarketDataRequest, which State_902_13 then waits to answer.
      /// </summary>
      class Event_MarketDataRequest_829_9 : Event
      {
        // Диспетчируемое событие

        public MarketDataRequest MarketDataRequest_;

        public Event_MarketDataRequest_829_9(Session session) : base(session)
        {
        }

        public override void Dispatch()
        {
          // Лог
          if (session_.logEvents_)
            session_.coreSession_.LogEvent("OnMarketDataRequest({0})", MarketDataRequest_.ToString());

          // Уведомляем детей
          if (session_.server_.listener_ != null)
          {
            try
            {
              session_.server_.listener_.OnMarketDataRequest(session_.server_, session_, MarketDataRequest_);
            }
            catch
            {
            }
          }

          // Освобождаем сообщение
          MarketDataRequest_= new MarketDataRequest();
        }
      }

      /// <summary>
      /// Raised for BarSubscribeRequest, which State_909_13 then waits to answer.
      /// </summary>
      class Event_BarSubscribeRequest_829_9 : Event
      {
        // Диспетчируемое событие

        public BarSubscribeRequest BarSubscribeRequest_;

        public Event_BarSubscribeRequest_829_9(Session session) : base(session)
        {
        }

        public override void Dispatch()
        {
          // Лог
          if (session_.logEvents_)
            session_.coreSession_.LogEvent("OnBarSubscribeRequest({0})", BarSubscribeRequest_.ToString());

          // Уведомляем детей
          if (session_.server_.listener_ != null)
          {
            try
            {
              session_.server_.listener_.OnBarSubscribeRequest(session_.server_, session_, BarSubscribeRequest_);
            }
            catch
            {
            }
          }

          // Освобождаем сообщение
          BarSubscribeRequest_= new BarSubscribeRequest();
        }
      }

      /// <summary>
      /// Raised for BarUnsubscribeRequest, which State_916_13 then waits to answer.
      /// </summary>
      class Event_BarUnsubscribeRequest_829_9 : Event
      {
        // Диспетчируемое событие

        public BarUnsubscribeRequest BarUnsubscribeRequest_;

        public Event_BarUnsubscribeRequest_829_9(Session session) : base(session)
        {
        }

        public override void Dispatch()
        {
          // Лог
          if (session_.logEvents_)
            session_.coreSession_.LogEvent("OnBarUnsubscribeRequest({0})", BarUnsubscribeRequest_.ToString());

          // Уведомляем детей
          if (session_.server_.listener_ != null)
          {
            try
            {
              session_.server_.listener_.OnBarUnsubscribeRequest(session_.server_, session_, BarUnsubscribeRequest_);
            }
            catch
            {
            }
          }

          // Освобождаем сообщение
          BarUnsubscribeRequest_= new BarUnsubscribeRequest();
        }
      }

      /// <summary>
      /// Raised for OffTimePeriodListRequest, which State_923_13 then waits to answer.
      /// </summary>
      class Event_OffTimePeriodListRequest_829_9 : Event
      {
        // Диспетчируемое событие

        public OffTimePeriodListRequest OffTimePeriodListRequest_;

        public Event_OffTimePeriodListRequest_829_9(Session session) : base(session)
        {
        }

        public override void Dispatch()
        {
          // Лог
          if (session_.logEvents_)
            session_.coreSession_.LogEvent("OnOffTimePeriodListRequest({0})", OffTimePeriodListRequest_.ToString());

          // Уведомляем детей
          if (session_.server_.listener_ != null)
          {
            try
            {
              session_.server_.listener_.OnOffTimePeriodListRequest(session_.server_, session_, OffTimePeriodListRequest_);
            }
            catch
            {
            }
          }

          // Освобождаем сообщение
          OffTimePeriodListRequest_= new OffTimePeriodListRequest();
        }
      }

      // Encapsulated

      bool logEvents_;
      /// <summary>
      /// Back reference used to reach the shared listener and the server name.
      /// </summary>
      Server server_;
      /// <summary>
      /// All sending, disconnecting and logging for this session go through this core session.
      /// </summary>
      Core.Server.Session coreSession_;
      object data_;
      /// <summary>
      /// Serialises Send, Disconnect, Stop and received-message processing on this session,
      /// independently of the server lock.
      /// </summary>
      object stateMutex_;

      /// <summary>
      /// The three processor fields are null before OnCoreConnect and after OnCoreDisconnect. Send
      /// uses ServerProcessor_ being null to detect a session that is not connected.
      /// </summary>
      ServerProcessor ServerProcessor_;
      /// <summary>
      /// The dictionary holds only exchanges that have not reached State_0. Completed ones are
      /// removed right after the send or receive that completed them.
      /// </summary>
      SortedDictionary<string, ServerRequestProcessor> ServerRequestProcessorDictionary_;
      ServerUpdateProcessor ServerUpdateProcessor_;

      /// <summary>
      /// The reusable event objects live as long as the session, and event_ points at one of them
      /// or is null.
      /// </summary>
      Event_LoginRequest_786_13 event_LoginRequest_786_13_;
      Event_Logout_797_13 event_Logout_797_13_;
      Event_CurrencyTypeListRequest_829_9 event_CurrencyTypeListRequest_829_9_;
      Event_CurrencyListRequest_829_9 event_CurrencyListRequest_829_9_;
      Event_SymbolListRequest_829_9 event_SymbolListRequest_829_9_;
      Event_BriefSymbolListRequest_829_9 event_BriefSymbolListRequest_829_9_;
      Event_SecurityListRequest_829_9 event_SecurityListRequest_829_9_;
      Event_TradingSessionStatusRequest_829_9 event_TradingSessionStatusRequest_829_9_;
      Event_MarketDataSubscribeRequest_829_9 event_MarketDataSubscribeRequest_829_9_;
      Event_MarketDataUnsubscribeRequest_829_9 event_MarketDataUnsubscribeRequest_829_9_;
      Event_MarketDataRequest_829_9 event_MarketDataRequest_829_9_;
      Event_BarSubscribeRequest_829_9 event_BarSubscribeRequest_829_9_;
      Event_BarUnsubscribeRequest_829_9 event_BarUnsubscribeRequest_829_9_;
      Event_OffTimePeriodListRequest_829_9 event_OffTimePeriodListRequest_829_9_;
      /// <summary>
      /// Written by state handlers under the session lock, and read and cleared by OnCoreReceive
      /// after the lock is released.
      /// </summary>
      Event event_;
    }

    // CoreServerListener

    class CoreServerListener : Core.ServerListener
    {
      /// <summary>
      /// Translates core server callbacks into calls on the matching Session, found through the
      /// core session's Data slot.
      /// </summary>
      public CoreServerListener(Server server)
      {
        server_= server;
      }

      public override void OnConnect(Core.Server coreServer, Core.Server.Session coreSession)
      {
        // The session is built before taking the lock, so the server lock is held only for the
        // insert.
        Session session= new Session(server_, coreSession);

        lock (server_.stateMutex_)
        {
          // Dictionary.Add throws ArgumentException if a session with the same Id is still
          // registered. That exception leaves this callback before Data is set or OnCoreConnect
          // runs.
          server_.sessionDictionary_.Add(session.Id , session);
        }

        // Data is set after registration. A Server.Send broadcast in between reaches a session
        // whose processors are still null, so its Send throws DisconnectedException, which
        // Server.Send logs and skips.
        coreSession.Data= session;
        session.OnCoreConnect();
      }

      public override void OnDisconnect(Core.Server coreServer, Core.Server.Session coreSession, Core.Reason reason)
      {
        Session session= (Session)coreSession.Data;
        // Teardown runs before Data is cleared and before the session leaves the dictionary, so
        // the session is still registered while the listener's OnDisconnect runs.
        session.OnCoreDisconnect(reason);
        // With Data cleared, later OnReceive and OnSend calls for this core session are ignored.
        coreSession.Data= null;

        lock (server_.stateMutex_)
        {
          // Removal takes the server lock, so it cannot overlap a broadcast that is walking the
          // dictionary.
          server_.sessionDictionary_.Remove(session.Id);
        }
      }

      public override void OnReceive(Core.Server coreServer, Core.Server.Session coreSession, Core.Message message)
      {
        Session session= (Session)coreSession.Data;
        // A null Data means the session was never stored or has already been torn down, and the
        // message is dropped.
        if (session != null)
          session.OnCoreReceive(message);
      }

      public override void OnSend(Core.Server coreServer, Core.Server.Session coreSession, int size)
      {
        Session session= (Session)coreSession.Data;
        // Send notifications are dropped in the same way once the session is gone.
        if (session != null)
          session.OnCoreSend(size);
      }

      Server server_;
    }

    // Encapsulated

    bool logEvents_;

    Core.Server coreServer_;
    /// <summary>
    /// This is the bridge from core callbacks to Session instances. The constructor also assigns it
    /// as the core server's listener.
    /// </summary>
    CoreServerListener coreServerListener_;
    /// <summary>
    /// Read by sessions without taking stateMutex_; it is written only while the server is stopped.
    /// </summary>
    ServerListener listener_;

    object stateMutex_;
    /// <summary>
    /// Set by Start and cleared by Stop under stateMutex_. Send, Disconnect and the Listener setter
    /// check it.
    /// </summary>
    bool started_;

    /// <summary>
    /// Written only by CoreServerListener on connect and disconnect, and walked by LogEvents, Stop,
    /// Send and Disconnect, always under stateMutex_.
    /// </summary>
    Dictionary<int, Session> sessionDictionary_;
  }
}
