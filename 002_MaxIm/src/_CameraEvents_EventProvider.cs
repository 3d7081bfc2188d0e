/*
 * Connects camera Notify handlers to a COM connection point. The first add looks up the point on
 * the container given to the constructor, and each add advises a fresh sink helper that keeps the
 * handler and its cookie. Remove unadvises the first sink whose delegate equals the handler and
 * releases the point when the list empties, and Finalize tears down all sinks. Add, remove and
 * Finalize each lock on the provider.
 */
using System.Runtime.InteropServices;
using System;
using System.Runtime.InteropServices.ComTypes;
using System.Collections;

namespace MaxIm
{
internal sealed partial class _CameraEvents_EventProvider : _CameraEvents_Event , IDisposable 
{
	private IConnectionPointContainer m_ConnectionPointContainer;
	private ArrayList m_aEventSinkHelpers;
	private IConnectionPoint m_ConnectionPoint;
	
	private void Init ()
	{
		IConnectionPoint tmp=null;
		Guid guid = new Guid ( new byte[] {224, 20, 20, 245, 197, 113, 70, 74, 158, 219, 208, 234, 0, 67, 142, 165} );
		m_ConnectionPointContainer.FindConnectionPoint ( ref guid, out tmp );
		m_ConnectionPoint = (IConnectionPoint) tmp;
		m_aEventSinkHelpers = new ArrayList ();
	}
	public event _CameraEvents_NotifyEventHandler Notify
	{
		add
		{
			lock ( this )
			{
				// The point is found lazily, and found again once the last remove or Finalize has
				// cleared the connection point.
				if ( null == m_ConnectionPoint ) Init ();
				_CameraEvents_SinkHelper eventSink = new _CameraEvents_SinkHelper ();
				int cookie=0;
				m_ConnectionPoint.Advise ( eventSink, out cookie );
				eventSink.m_dwCookie = cookie;
				eventSink.m_NotifyDelegate = value;
				m_aEventSinkHelpers.Add ( eventSink );
			}
		}
		remove
		{
			lock ( this )
			{
				int la = m_aEventSinkHelpers.Count;
				for (int i=0;i<la;i++)
				{
					_CameraEvents_SinkHelper eventSink = (_CameraEvents_SinkHelper) m_aEventSinkHelpers[i];
					// Delegate Equals compares target and method, so the same handler added twice
					// gets two sinks, and one remove drops only the first.
					if ( eventSink.m_NotifyDelegate != null && eventSink.m_NotifyDelegate.Equals (value))
					{
						m_aEventSinkHelpers.RemoveAt (i);
						m_ConnectionPoint.Unadvise (eventSink.m_dwCookie);
						// la was counted before RemoveAt, so a value of 1 means no sinks remain.
						if ( la == 1 )
						{
							Marshal.ReleaseComObject ( m_ConnectionPoint );
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}
				}
			}
		}
	}

	public _CameraEvents_EventProvider ( Object container)
	{
		m_ConnectionPointContainer = (IConnectionPointContainer) container;
	}
	/// <summary>
	/// Unadvises every sink and releases the connection point, as Dispose asks.
	/// </summary>
	public void Finalize()
	{
		lock ( this )
		{
			if ( null == m_ConnectionPoint ) return;
			foreach ( _CameraEvents_SinkHelper eventSink in m_aEventSinkHelpers ) m_ConnectionPoint.Unadvise ( eventSink.m_dwCookie );
			m_aEventSinkHelpers.Clear ();
			Marshal.ReleaseComObject ( m_ConnectionPoint );
			m_ConnectionPoint = null;
		}
	}
public void  Dispose()
{
        Finalize();
        System.GC.SuppressFinalize( this);
}
}
}
