/*
 * This sink is passed to Advise, and its Notify forwards each event code to the stored handler. It
 * skips the call while the handler is unset, as it is between Advise and the provider assigning
 * it.
 */
using System.Runtime.InteropServices;

namespace MaxIm
{
   [ClassInterface(ClassInterfaceType.None)] 
   public sealed class _ApplicEvents_SinkHelper : _ApplicEvents 
   {
      public _ApplicEvents_NotifyEventHandler m_NotifyDelegate;
      public int m_dwCookie;
      public void Notify (short eventCode)
      {
         if ( m_NotifyDelegate != null ) 
            m_NotifyDelegate (eventCode);
      }
      internal _ApplicEvents_SinkHelper()
      {
         m_dwCookie = 0;
         m_NotifyDelegate = null;
      }
   }
}
