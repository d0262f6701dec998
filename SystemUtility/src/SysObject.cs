using System;

namespace SystemUtility
{
  [Serializable]
  public class SysObject
  {
    /// <summary>
    /// Does nothing, implemented lazily.
    /// </summary>
    public SysObject ()
    {
    }

    /// <summary>
    /// Logs information as a simple Log Entry.
    /// </summary>
    /// <param name="pMessage">A message format string.</param>    
    public void LogInfo(string pMessage)
      {
        // Every log call goes through Log, so the source text is this object's ToString, which
        // subclasses override to show their state.
        this.Log (pMessage, Logger.MessageType.Information);
      }

    /// <summary>
    /// Logs a Log for a known exception
    /// </summary>
    /// <param name="pMethodName"></param>
    /// <param name="pErr"></param>
    public void LogError(string pMethodName, Exception pErr)
      {
        this.LogError (pMethodName, string.Empty, pErr);
      }

    /// <summary>
    /// Logs a Log for a known exception
    /// </summary>
    /// <param name="pMethodName"></param>
    /// <param name="pErr"></param>
    public void LogError(string pMethodName, string pMessage, Exception pErr)
      {        
        // A null exception is logged as "NA" and an empty message as "No additional Info", so this
        // never throws on missing arguments.
        string lMessage = string.Format ("Error at : {0}, {1}. Additional info: {2}", 
            pMethodName,
            pErr==null?"NA":pErr.Message,
            string.IsNullOrEmpty (pMessage)?"No additional Info":pMessage);
       this.Log (lMessage, Logger.MessageType.Error);
      }

    /// <summary>
    /// Logs an error as a simple Log Entry.
    /// </summary>
    /// <param name="pMessage">A message format string.</param>    
    public void LogError (string pMessage)
      {
        this.Log (pMessage, Logger.MessageType.Error);
      }

    /// <summary>
    /// Logs a warning as a simple Log Entry.
    /// </summary>
    /// <param name="pMessage">A message format string.</param>    
    public void LogWarning (string pMessage)
      {
        this.Log (pMessage, Logger.MessageType.Warning);
      }

    /// <summary>
    /// Logs information to the system given a message type
    /// </summary>
    /// <param name="pMessage"></param>
    /// <param name="pMessageType"></param>
    public void Log (string pMessage, Logger.MessageType pMessageType)
      {
        // The caller is always tagged "Object"; what tells entries apart is the ToString text
        // passed second.
        Logger.AppLogger.Instance.Log ("Object", ToString (), pMessage, pMessageType);
      }

  }
}
