using System.Runtime.InteropServices;

namespace MaxIm
{
	/// <summary>
	/// Coclass interfaces of the type library: each joins a class's default interface with its
	/// event source, so "new Application()" and friends create the matching class.
	/// </summary>
	[ComImport, Guid("3BEEE75D-CEE3-11D3-8D21-006067661CE9"), CoClass(typeof(ApplicationClass))]
	public interface Application : IApplication, _ApplicEvents_Event
	{
	}

	[ComImport, Guid("26819E04-F8BA-11D2-AA9C-444553540000"), CoClass(typeof(CCDCameraClass))]
	public interface CCDCamera : ICCDCamera, _CameraEvents_Event
	{
	}

	[ComImport, Guid("B4955EC8-F7F2-11D2-AA9C-444553540000"), CoClass(typeof(DocumentClass))]
	public interface Document : IDocument
	{
	}

	[ComImport, Guid("6995C963-5416-11D4-9131-0060676644C1"), CoClass(typeof(DocumentsClass))]
	public interface Documents : IDocuments
	{
	}

	[ComEventInterface(typeof(_ApplicEvents), typeof(_ApplicEvents_EventProvider)), ComVisible(false)]
	public interface _ApplicEvents_Event
	{
		event _ApplicEvents_NotifyEventHandler Notify;
	}

	[ComEventInterface(typeof(_CameraEvents), typeof(_CameraEvents_EventProvider)), ComVisible(false)]
	public interface _CameraEvents_Event
	{
		event _CameraEvents_NotifyEventHandler Notify;
	}
}
