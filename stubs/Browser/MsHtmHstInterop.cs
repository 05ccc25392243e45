/*
 * Stand-in for MsHtmHstInterop, the interop of Internet Explorer's host interfaces, which no
 * package serves and no COM runs here: ICustomDoc, IDocHostUIHandler and the types in its
 * signatures, holding only what the forms use.
 */
namespace MsHtmHstInterop
{
	public interface ICustomDoc
	{
		void SetUIHandler(IDocHostUIHandler pUIHandler);
	}

	public interface IDocHostUIHandler
	{
		void ShowContextMenu(uint dwID, ref tagPOINT ppt, object pcmdtReserved, object pdispReserved);
		void GetHostInfo(ref _DOCHOSTUIINFO pInfo);
		void ShowUI(uint dwID, IOleInPlaceActiveObject pActiveObject, IOleCommandTarget pCommandTarget, IOleInPlaceFrame pFrame, IOleInPlaceUIWindow pDoc);
		void HideUI();
		void UpdateUI();
		void EnableModeless(int fEnable);
		void OnDocWindowActivate(int fActivate);
		void OnFrameWindowActivate(int fActivate);
		void ResizeBorder(ref tagRECT prcBorder, IOleInPlaceUIWindow pUIWindow, int fRameWindow);
		void TranslateAccelerator(ref tagMSG lpmsg, ref System.Guid pguidCmdGroup, uint nCmdID);
		void GetOptionKeyPath(out string pchKey, uint dw);
		void GetDropTarget(IDropTarget pDropTarget, out IDropTarget ppDropTarget);
		void GetExternal(out object ppDispatch);
		void TranslateUrl(uint dwTranslate, ref ushort pchURLIn, System.IntPtr ppchURLOut);
		void FilterDataObject(IDataObject pDO, out IDataObject ppDORet);
	}

	public interface IDataObject { }
	public interface IDropTarget { }
	public interface IOleCommandTarget { }
	public interface IOleInPlaceActiveObject { }
	public interface IOleInPlaceFrame { }
	public interface IOleInPlaceUIWindow { }

	public struct _DOCHOSTUIINFO { }
	public struct tagMSG { }
	public struct tagPOINT { }
	public struct tagRECT { }
}
