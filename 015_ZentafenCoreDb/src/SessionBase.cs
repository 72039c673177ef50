/*
 * Abstract base for database sessions that supplies property-change notification and leaves state,
 * connection, login, cloning, metadata export and class-definition factories to subclasses. The
 * base class itself raises no notifications; subclasses call OnPropertyChanged when their values
 * change.
 */
using Zentafen.SystemUtils;
using System;
using System.ComponentModel;
using Zentafen.Db.Common.Data;

namespace Zentafen.Db.Common
{
   public abstract class SessionBase : INotifyPropertyChanged, IDbSession
   {
      public event PropertyChangedEventHandler? PropertyChanged;

      /// <summary>
      /// Sends PropertyChanged with this session as sender and the given name; when nothing is
      /// subscribed the call does nothing.
      /// </summary>
      public void OnPropertyChanged(string propertyName)
      {
         if (PropertyChanged != null)
            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
      }

      /// <summary>
      /// These fixed names can be passed to OnPropertyChanged for the state and user properties.
      /// </summary>
      public string PropertyDBUser { get { return "DBUser"; } }
      public string PropertySessionState { get { return "SessionState"; } }

      /// <summary>
      /// Being const, this value is compiled into any code that reads it, so changing it requires
      /// rebuilding those callers.
      /// </summary>
      public const int RetryCount = 10;

      public string? InstallationDirectory { get; set; }

      /// <summary>
      /// The state, facade, file and user properties can be set only from derived classes.
      /// </summary>
      public abstract SessionState SessionState { get; protected set; }
      public abstract IDbFacade DbFacade { get; protected set; }
      public abstract IdfFile IdfFile { get; protected set; }
      public abstract IDbUser DbUser { get; protected set; }
      /// <summary>
      /// Unlike the properties above, Connection has no setter here, so subclasses decide how it is
      /// supplied.
      /// </summary>
      public abstract ReliableNpgsqlConnection Connection { get; }

      public abstract string ConnectionString { get; }

      #region method: Close
      public abstract void Close(bool clearPool = false);
      #endregion

      #region method: Equals
      public abstract bool Equals(IDbSession otherDbSession);
      #endregion

      public abstract void SetAsMainSession();

      public abstract Version GetPostgreSQLVersion();

      #region method: ZentafenGuestLogin
      public abstract bool ZentafenGuestLogin();
      #endregion

      #region method: ZentafenLogin
      public abstract bool ZentafenLogin(string username, string password);
      #endregion

      #region method: CloneSession
      public abstract IDbSession CloneSession(IMessageService messageBoxService);
      public abstract IDbSession CloneSession(IMessageService messageBoxService, SessionFlushMode flushMode);
      #endregion

      #region method: CloneToImportSession
      public abstract IDbSession CloneToImportSession(IMessageService messageBoxService);
      #endregion

      #region method: ExportMetadata
      public abstract string ExportMetadata(string targetDirectory, string fileName, string pgUser, string pgPassword);

      #endregion

      #region method: MakeEmptyClassDef
      public abstract IClassDef MakeEmptyClassDef();
      public abstract ISubClassDef MakeEmptySubClassDef();
      #endregion

      public abstract string OgrConnectionString();
   }
}
