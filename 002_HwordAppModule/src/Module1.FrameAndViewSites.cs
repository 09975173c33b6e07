/*
 * Static bridge functions let native frame, view, app-view and smart-tag site objects call into
 * managed proxies. Each native proxy carries an int-sized GCHandle slot, usually four bytes in and
 * eight bytes in for the view and app-view objects. A Resolve method turns that slot into the
 * managed object, and the bridge forwards the call and turns the result into a native pointer or a
 * default value. Set…Target, Copy…Handle and Free…Handle manage the lifetime of those slots. The
 * remaining helpers tear down three-word native containers, wide-string entries and trees, check
 * module startup state and throw module-load exceptions.
 */
using System;
using System.Runtime.CompilerServices;
using System.Diagnostics;
using System.Security;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using Microsoft.Win32.SafeHandles;
using System.Windows;
using HwordAppModule;
using TalretecBaseModule;
using System.Reflection.Emit;
internal partial class Module1
{	  
	/// <summary>
	/// Returns 0 when the handle slot four bytes into the native proxy has no managed target, and
	/// otherwise forwards to that target. The frame-site bridges below follow the same
	/// resolve-then-forward shape, each with its own default.
	/// </summary>
	internal static unsafe int GetFrameLastError(HwordFrameSiteProxy* r)
	{
		// The GCHandle slot sits four bytes past the start of the native proxy, and the frame-site
		// bridges all read it at this offset.
		HwordFrameSiteProxy* p_1 = (HwordFrameSiteProxy*)((byte*)r + 4);
		// ResolveFrameSite and ResolveFrameSiteTarget read the same handle, so this check guards
		// the second lookup against a cleared target.
		if( Module1.ResolveFrameSite((NativeCoreStruct*)p_1) != null )
		{
			return Module1.ResolveFrameSiteTarget((NativeCoreStruct*)p_1).GetFrameLastError();
		}
		return 0;
	}
	
	internal static unsafe void SetFrameLastError(HwordFrameSiteProxy* r, int error)
	{
		HwordFrameSiteProxy* p_1 = (HwordFrameSiteProxy*)((byte*)r + 4);
		if( Module1.ResolveFrameSite((NativeCoreStruct*)p_1) != null )
		{
			Module1.ResolveFrameSiteTarget((NativeCoreStruct*)p_1).SetFrameLastError(error);
		}
	}
	
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsFloatingWorkspace(HwordFrameSiteProxy* r, int x, int y)
	{
		HwordFrameSiteProxy* p_1 = (HwordFrameSiteProxy*)((byte*)r + 4);
		if( Module1.ResolveFrameSite((NativeCoreStruct*)p_1) != null )
		{
			return Module1.ResolveFrameSiteTarget((NativeCoreStruct*)p_1).IsFloatingWorkspace(x, y);
		}
		return false;
	}
	
	/// <summary>
	/// Asks the managed site for a new window and converts its native frame to an IHwordFrame
	/// pointer. Returns null when the site has no target or the new window has no native frame.
	/// </summary>
	internal static unsafe IHwordFrame* NewWindowFrame(HwordFrameSiteProxy* r)
	{
		CHwordFrame* h_1;
		HwordFrameSiteProxy* p_2 = (HwordFrameSiteProxy*)((byte*)r + 4);
		if( Module1.ResolveFrameSite((NativeCoreStruct*)p_2) != null )
		{
			h_1 = Module1.ResolveFrameSiteTarget((NativeCoreStruct*)p_2).NewWindow().GetNativeFrame();
			IHwordFrame* t_3 = null;
			if( h_1 != null )
			{
				// The IHwordFrame interface lies 64 bytes into the CHwordFrame object, so a frame
				// at address 0x1000 yields 0x1040. A null frame stays null rather than becoming
				// 64.
				t_3 = (IHwordFrame*)((byte*)h_1 + 64);
			}
			return t_3;
		}
		return (IHwordFrame*)0;
	}
	
	internal static unsafe int GetFrameNumber(HwordFrameSiteProxy* r)
	{
		HwordFrameSiteProxy* p_1 = (HwordFrameSiteProxy*)((byte*)r + 4);
		if( Module1.ResolveFrameSite((NativeCoreStruct*)p_1) != null )
		{
			return Module1.ResolveFrameSiteTarget((NativeCoreStruct*)p_1).GetFrameNumber();
		}
		return -1;
	}
	
	/// <summary>
	/// Uses the same conversion as NewWindowFrame, but the managed site may return no next frame,
	/// which is checked before GetNativeFrame is called. Returns null when the site, the next frame
	/// or its native frame is missing.
	/// </summary>
	internal static unsafe IHwordFrame* GetNextFrame(HwordFrameSiteProxy* r)
	{
		CHwordFrame* h_1;
		HwordFrameProxy h_2;
		HwordFrameSiteProxy* p_3 = (HwordFrameSiteProxy*)((byte*)r + 4);
		if( Module1.ResolveFrameSite((NativeCoreStruct*)p_3) != null )
		{
			h_2 = Module1.ResolveFrameSiteTarget((NativeCoreStruct*)p_3).GetNextFrame();
			if( h_2 != null )
			{
				h_1 = h_2.GetNativeFrame();
				IHwordFrame* t_4 = null;
				if( h_1 != null )
				{
					t_4 = (IHwordFrame*)((byte*)h_1 + 64);
				}
				return t_4;
			}
		}
		return (IHwordFrame*)0;
	}
	
	/// <summary>
	/// Mirrors GetNextFrame for the previous frame, with the same three null cases.
	/// </summary>
	internal static unsafe IHwordFrame* GetPreFrame(HwordFrameSiteProxy* r)
	{
		CHwordFrame* h_1;
		HwordFrameProxy h_2;
		HwordFrameSiteProxy* p_3 = (HwordFrameSiteProxy*)((byte*)r + 4);
		if( Module1.ResolveFrameSite((NativeCoreStruct*)p_3) != null )
		{
			h_2 = Module1.ResolveFrameSiteTarget((NativeCoreStruct*)p_3).GetPreFrame();
			if( h_2 != null )
			{
				h_1 = h_2.GetNativeFrame();
				IHwordFrame* t_4 = null;
				if( h_1 != null )
				{
					t_4 = (IHwordFrame*)((byte*)h_1 + 64);
				}
				return t_4;
			}
		}
		return (IHwordFrame*)0;
	}
	
	/// <summary>
	/// filePath is converted from a native wide string to a managed String only after the site is
	/// known to exist. isPrint is passed through unchanged.
	/// </summary>
	internal static unsafe void NotifyMailMergeFileSaved(HwordFrameSiteProxy* r, ushort* filePath, [MarshalAs(UnmanagedType.U1)] bool isPrint)
	{
		HwordFrameSiteProxy* p_1 = (HwordFrameSiteProxy*)((byte*)r + 4);
		if( Module1.ResolveFrameSite((NativeCoreStruct*)p_1) != null )
		{
			String p_3 = MarshalUtil.ToNetString(filePath);
			Module1.ResolveFrameSiteTarget((NativeCoreStruct*)p_1).OnMailMergeFileSaved(p_3, isPrint);
		}
	}
	
	internal static unsafe void ActivateFrame(HwordFrameSiteProxy* r)
	{
		HwordFrameSiteProxy* p_1 = (HwordFrameSiteProxy*)((byte*)r + 4);
		if( Module1.ResolveFrameSite((NativeCoreStruct*)p_1) != null )
		{
			Module1.ResolveFrameSiteTarget((NativeCoreStruct*)p_1).ActivateFrame();
		}
	}
	
	[DebuggerStepThrough, SecurityCritical]
	internal static unsafe NativeCoreStruct* SetFrameSiteTarget(NativeCoreStruct* r, IHwordFrameSiteProxy t)
	{
		GCHandle handle = (GCHandle)new IntPtr( *(int*)r );
		handle.Target = t;
		return r;
	}
	
	[SecuritySafeCritical]
	internal static unsafe IHwordFrameSiteProxy ResolveFrameSite(NativeCoreStruct* r)
	{
		return (IHwordFrameSiteProxy)((GCHandle)new IntPtr( *(int*)r )).Target;
	}
	
	[SecuritySafeCritical]
	internal static unsafe IHwordFrameSiteProxy ResolveFrameSiteTarget(NativeCoreStruct* r)
	{
		return (IHwordFrameSiteProxy)((GCHandle)new IntPtr( *(int*)r )).Target;
	}
	
	
	[SpecialName]
	internal static unsafe NativeValue* CopyFrameViewSiteHandle(NativeValue* t, NativeValue* r)
	{
		GCHandle sourceHandle = (GCHandle)new IntPtr( *(int*)r );
		*(int*)t = (int)((IntPtr)GCHandle.Alloc(sourceHandle.Target)).ToPointer();
		return t;
	}
	
	[DebuggerStepThrough, SecurityCritical]
	internal static unsafe void FreeFrameViewSiteHandle(NativeValue* r)
	{
		((GCHandle)new IntPtr( *(int*)r )).Free();
		*(int*)r = 0;
	}
	
	/// <summary>
	/// Requires a live target in the slot four bytes in, because this bridge and SplitHorizon make
	/// no null check before calling.
	/// </summary>
	internal static unsafe int GetViewCount(HwordFrameViewSiteProxy* r)
	{
		return Module1.ResolveFrameViewSite((NativeValue*)((byte*)r + 4)).GetViewCount();
	}
	
	/// <summary>
	/// Splits the view at the given height and returns the new app view's native site pointer, or
	/// null when the managed split produced no view.
	/// </summary>
	internal static unsafe IHwordAppViewSite* SplitHorizon(HwordFrameViewSiteProxy* r, int height)
	{
		HwordAppViewProxy h_1 = Module1.ResolveFrameViewSite((NativeValue*)((byte*)r + 4)).SplitHorizon(height);
		if( h_1 == null )
		{
			return (IHwordAppViewSite*)0;
		}
		return (IHwordAppViewSite*)h_1.GetNativeSite();
	}
	
	[SecurityCritical, DebuggerStepThrough]
	internal static unsafe NativeValue* SetFrameViewSiteTarget(NativeValue* r, IHwordFrameViewSiteProxy t)
	{
		GCHandle handle = (GCHandle)new IntPtr( *(int*)r );
		handle.Target = t;
		return r;
	}
	
	[SecuritySafeCritical]
	internal static unsafe IHwordFrameViewSiteProxy ResolveFrameViewSite(NativeValue* r)
	{
		return (IHwordFrameViewSiteProxy)((GCHandle)new IntPtr( *(int*)r )).Target;
	}
	
	internal static unsafe void ReleaseWideBuffer(std.WideBufferVector* r)
	{
		Module1.ClearWideBuffer(r);
	}
	
	/// <summary>
	/// Transfers ownership: r's three words are zeroed and then take _Right's values, and _Right is
	/// left zeroed so only r will later free the block. Storage r held before the call is not
	/// released here.
	/// </summary>
	internal static unsafe std.ContainerVector* MoveAssignContainer(std.ContainerVector* r, std.ContainerVector* _Right)
	{
		*(int*)r = 0;
		*(int*)((byte*)r + 4) = 0;
		*(int*)((byte*)r + 8) = 0;
		// Runs after r is zeroed and before the words are copied, so the container-base swap sees
		// _Right in its pre-move state.
		Module1.SwapContainerBase((std._Container_base0*)r, (std._Container_base0*)_Right);
		*(int*)r = *(int*)_Right;
		*(int*)((byte*)r + 4) = *(int*)((byte*)_Right + 4);
		*(int*)((byte*)r + 8) = *(int*)((byte*)_Right + 8);
		*(int*)_Right = 0;
		*(int*)((byte*)_Right + 4) = 0;
		*(int*)((byte*)_Right + 8) = 0;
		return r;
	}
	
	/// <summary>
	/// Word 0 is the start of the element block, word 4 the end of the live elements and word 8 a
	/// third pointer. A zero start means the vector owns nothing, and the method does nothing.
	/// </summary>
	internal static unsafe void ClearWideBuffer(std.WideBufferVector* r)
	{
		if( *(int*)r != 0 )
		{
			Module1.DestroyContainerBase((std._Container_base0*)r);
			// Elements in [start, live end) are destroyed before the block is deleted, because
			// their destructors must run on memory that is still allocated.
			Module1.DestroyWideRange(r, (std.WideStringEntry*)*(int*)r, (std.WideStringEntry*)*(int*)((byte*)r + 4));
			// Zeroing all three words afterwards makes a second clear a no-op.
			delete((void*)*(int*)r);
			*(int*)r = 0;
			*(int*)((byte*)r + 4) = 0;
			*(int*)((byte*)r + 8) = 0;
		}
	}
	
	/// <summary>
	/// Walks 24-byte entries from _First up to but not including _Last, and destroys nothing for an
	/// empty range. The distance between the two pointers must be a whole number of entries, since
	/// the loop only stops on exact equality.
	/// </summary>
	internal static unsafe void DestroyWideRange(std.WideBufferVector* r, std.WideStringEntry* _First, std.WideStringEntry* _Last)
	{
		std.WideStringEntry* i_2 = _First;
		if( _First != _Last )
		{
			do
			{
				Module1.DestroyWideEntry(i_2, true, 0u);
				i_2 = (std.WideStringEntry*)((byte*)i_2 + 24);
			}
			while( i_2 != _Last );
		}
	}
	
	/// <summary>
	/// Clears the words at byte offsets 16 and 20 and releases the entry's old contents through
	/// DestroyWideEntry with false. It then assigns the zero-terminated _Ptr with its measured
	/// length.
	/// </summary>
	internal static unsafe std.WideStringEntry* AssignFromWideString(std.WideStringEntry* r, ushort* _Ptr)
	{
		*(int*)((byte*)r + 16) = 0;
		*(int*)((byte*)r + 20) = 0;
		Module1.DestroyWideEntry(r, false, 0u);
		ushort* p_2;
		uint t_3;
		// An empty string gets length 0 without any scanning.
		if( *_Ptr == 0 )
		{
			t_3 = 0u;
		}
		else
		{
			p_2 = _Ptr;
			// Scanning starts one character in because the first character is known to be
			// non-zero. For "ab", p stops at index 2, the byte distance is 4, and shifting right
			// by 1 gives a length of 2.
			do
			{
				p_2 = (ushort*)((byte*)p_2 + 2);
			}
			while( *(short*)p_2 != 0 );
			t_3 = (uint)(int)(((byte*)p_2 - (byte*)_Ptr) >> 1);
		}
		Module1.AssignWideEntry(r, _Ptr, t_3);
		return r;
	}
	
	/// <summary>
	/// Frees the block without destroying elements one by one, then zeroes the three words so
	/// repeat calls do nothing.
	/// </summary>
	internal static unsafe void ClearContainer(std.ContainerVector* r)
	{
		if( *(int*)r != 0 )
		{
			Module1.DestroyContainerBase((std._Container_base0*)r);
			delete((void*)*(int*)r);
			*(int*)r = 0;
			*(int*)((byte*)r + 4) = 0;
			*(int*)((byte*)r + 8) = 0;
		}
	}
	
	internal static unsafe void ReleaseContainer(std.ContainerVector* r)
	{
		Module1.ClearContainer(r);
	}
	
	/// <summary>
	/// Applies the same reset as AssignFromWideString, then copies from _Right starting at position
	/// 0. The count is uint.MaxValue, the largest possible, so all of _Right is taken.
	/// </summary>
	[SpecialName]
	internal static unsafe std.WideStringEntry* AssignFromWideBuffer(std.WideStringEntry* r, std.WideStringEntry* _Right)
	{
		*(int*)((byte*)r + 16) = 0;
		*(int*)((byte*)r + 20) = 0;
		Module1.DestroyWideEntry(r, false, 0u);
		Module1.AssignWideEntry(r, _Right, 0u, uint.MaxValue);
		return r;
	}
	
	/// <summary>
	/// Deletes the block whose address is r's first word; that word itself is not cleared.
	/// </summary>
	internal static unsafe void DeleteBuffer(std.BufferHolder* r)
	{
		delete((void*)*(int*)r);
	}
	
	[SpecialName]
	internal static unsafe NativeBuffer* CopyViewSiteHandle(NativeBuffer* t, NativeBuffer* r)
	{
		GCHandle sourceHandle = (GCHandle)new IntPtr( *(int*)r );
		*(int*)t = (int)((IntPtr)GCHandle.Alloc(sourceHandle.Target)).ToPointer();
		return t;
	}
	
	[DebuggerStepThrough, SecurityCritical]
	internal static unsafe void FreeViewSiteHandle(NativeBuffer* r)
	{
		((GCHandle)new IntPtr( *(int*)r )).Free();
		*(int*)r = 0;
	}
	
	[SpecialName]
	internal static unsafe NativeHandle2* CopyViewHandle(NativeHandle2* t, NativeHandle2* r)
	{
		GCHandle sourceHandle = (GCHandle)new IntPtr( *(int*)r );
		*(int*)t = (int)((IntPtr)GCHandle.Alloc(sourceHandle.Target)).ToPointer();
		return t;
	}
	
	[SecurityCritical, DebuggerStepThrough]
	internal static unsafe void FreeViewHandle(NativeHandle2* r)
	{
		((GCHandle)new IntPtr( *(int*)r )).Free();
		*(int*)r = 0;
	}
	

	/// <summary>
	/// Returns null for a zero count without allocating. Entries are 36 bytes: 119304647 × 36 =
	/// 4,294,967,292 still fits a uint, while 119304648 × 36 would wrap, so larger counts are
	/// rejected before multiplying. On rejection or allocation failure, ShutdownNativeRuntime is
	/// called and null is returned.
	/// </summary>
	internal static unsafe std.EntryBlock* AllocateEntries(uint _Count, std.EntryBlock* __unnamed001)
	{
		void* r = null;
		if( _Count != 0u )
		{
			if( 119304647u < _Count || (r = Module1.AllocateNativeMemory(_Count * 36u)) == null )
			{
				Module1.ShutdownNativeRuntime();
				return (std.EntryBlock*)0;
			}
		}
		return (std.EntryBlock*)r;
	}
	
	internal static unsafe void DeleteStorage(std.StorageHolder* r)
	{
		delete((void*)*(int*)r);
	}
	
	internal static unsafe void ClearStringVector(std.StringVector* r)
	{
		Module1.DestroyStringVector(r);
	}
	
	internal static unsafe void ClearStringMap(std.StringMap* r)
	{
		Module1.DestroyStringMap(r);
	}
	
	[DebuggerStepThrough, SecurityCritical]
	internal static unsafe void FreeStringHandle(StringHandle* r)
	{
		((GCHandle)new IntPtr( *(int*)r )).Free();
		*(int*)r = 0;
	}
	
	[SecuritySafeCritical]
	internal static unsafe String GetStringValue(StringHandle* r)
	{
		return (String)((GCHandle)new IntPtr( *(int*)r )).Target;
	}
	
	/// <summary>
	/// Follows the same teardown as ClearWideBuffer, but destroys CTalretecStringW elements through
	/// DestroyStringRange.
	/// </summary>
	internal static unsafe void DestroyStringVector(std.StringVector* r)
	{
		if( *(int*)r != 0 )
		{
			Module1.DestroyContainerBase((std._Container_base0*)r);
			Module1.DestroyStringRange(r, (CTalretecStringW*)*(int*)r, (CTalretecStringW*)*(int*)((byte*)r + 4));
			delete((void*)*(int*)r);
			*(int*)r = 0;
			*(int*)((byte*)r + 4) = 0;
			*(int*)((byte*)r + 8) = 0;
		}
	}
	
	/// <summary>
	/// Follows the same teardown pattern for a map whose elements are 8-byte pairs.
	/// </summary>
	internal static unsafe void DestroyStringMap(std.StringMap* r)
	{
		if( *(int*)r != 0 )
		{
			Module1.DestroyContainerBase((std._Container_base0*)r);
			Module1.DestroyStringPairRange(r, (std.StringPair*)*(int*)r, (std.StringPair*)*(int*)((byte*)r + 4));
			delete((void*)*(int*)r);
			*(int*)r = 0;
			*(int*)((byte*)r + 4) = 0;
			*(int*)((byte*)r + 8) = 0;
		}
	}
	
	/// <summary>
	/// Elements are 4 bytes apart, and each is released by DestroyStringW.
	/// </summary>
	internal static unsafe void DestroyStringRange(std.StringVector* r, CTalretecStringW* _First, CTalretecStringW* _Last)
	{
		CTalretecStringW* i_2 = _First;
		if( _First != _Last )
		{
			do
			{
				Module1.DestroyStringW(i_2);
				i_2 = (CTalretecStringW*)((byte*)i_2 + 4);
			}
			while( i_2 != _Last );
		}
	}
	
	/// <summary>
	/// Each pair is 8 bytes, and only the CTalretecStringW at offset 4 is destroyed; the first 4
	/// bytes get no destructor call.
	/// </summary>
	internal static unsafe void DestroyStringPairRange(std.StringMap* r, std.StringPair* _First, std.StringPair* _Last)
	{
		std.StringPair* i_2 = _First;
		if( _First != _Last )
		{
			do
			{
				Module1.DestroyStringW((CTalretecStringW*)((byte*)i_2 + 4));
				i_2 = (std.StringPair*)((byte*)i_2 + 8);
			}
			while( i_2 != _Last );
		}
	}
	
	internal static unsafe void ClearNodeSet(std.NodeSet* r)
	{
		Module1.DestroyNodeSet(r);
	}
	
	/// <summary>
	/// Sets the second word equal to the first, which empties the [first, second) range without
	/// destroying elements or freeing the block. The third word is left as is.
	/// </summary>
	internal static unsafe void ResetHeadNode(std.NodeSet* r)
	{
		Module1.DestroyContainerBase((std._Container_base0*)r);
		*(int*)((byte*)r + 4) = *(int*)r;
	}
	
	internal static unsafe void DestroyNodeSet(std.NodeSet* r)
	{
		if( *(int*)r != 0 )
		{
			Module1.DestroyContainerBase((std._Container_base0*)r);
			delete((void*)*(int*)r);
			*(int*)r = 0;
			*(int*)((byte*)r + 4) = 0;
			*(int*)((byte*)r + 8) = 0;
		}
	}
	
	/// <summary>
	/// Stores only _Parg; _Pvector is not recorded.
	/// </summary>
	internal static unsafe std.NodeSetIterator* InitIterator(std.NodeSetIterator* r, _tag_VBX_MACRO_PROC_INFO** _Parg, std._Container_base0* _Pvector)
	{
		*(int*)r = (int)_Parg;
		return r;
	}
	
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool TryGetAppViewScrollInfo(HwordAppViewSiteProxy* r, int bar, tagSCROLLINFO* pinfo)
	{
		ScrollInfo p_3;
		HwordAppViewSiteProxy* p_1 = (HwordAppViewSiteProxy*)((byte*)r + 4);
		// ReferenceEquals compares against null without running any operator overload.
		if( Object.ReferenceEquals(Module1.ResolveAppViewSite((NativeRef*)p_1), null) == false )
		{
			p_3 = new ScrollInfo();
			Module1.ResolveAppViewSiteTarget((NativeRef*)p_1).GetScrollInfo(bar, p_3);
			*(int*)((byte*)pinfo + 8) = p_3.nMin;
			*(int*)((byte*)pinfo + 12) = p_3.nMax;
			*(int*)((byte*)pinfo + 16) = p_3.nPage;
			*(int*)((byte*)pinfo + 20) = p_3.nPos;
			*(int*)((byte*)pinfo + 24) = p_3.nTrackPos;
		}
		return true;
	}
	
	/// <summary>
	/// Reverses TryGetAppViewScrollInfo: the same five fields are read from pinfo into a new
	/// ScrollInfo and handed to the site. Nothing happens when the site has no target.
	/// </summary>
	internal static unsafe void SetAppViewScrollInfo(HwordAppViewSiteProxy* r, int bar, tagSCROLLINFO* pinfo, [MarshalAs(UnmanagedType.U1)] bool redraw)
	{
		ScrollInfo p_3;
		HwordAppViewSiteProxy* p_1 = (HwordAppViewSiteProxy*)((byte*)r + 4);
		if( Object.ReferenceEquals(Module1.ResolveAppViewSite((NativeRef*)p_1), null) == false )
		{
			p_3 = new ScrollInfo();
			p_3.nMin = *(int*)((byte*)pinfo + 8);
			p_3.nMax = *(int*)((byte*)pinfo + 12);
			p_3.nPage = *(int*)((byte*)pinfo + 16);
			p_3.nPos = *(int*)((byte*)pinfo + 20);
			p_3.nTrackPos = *(int*)((byte*)pinfo + 24);
			Module1.ResolveAppViewSiteTarget((NativeRef*)p_1).SetScrollInfo(bar, p_3);
		}
	}
	
	/// <summary>
	/// Reads the second handle slot, eight bytes in, which holds the HwordAppViewProxy rather than
	/// the site proxy. Every step of the call chain must return non-null, or the call throws.
	/// </summary>
	internal static unsafe IHwordViewSite* GetAppViewSite(HwordAppViewSiteProxy* r)
	{
		return Module1.ResolveAppView((NativeSlot*)((byte*)r + 8)).GetSite().GetViewProxy().GetViewSite();
	}
	
	internal static unsafe int GetAppViewPos(HwordAppViewSiteProxy* r)
	{
		HwordAppViewSiteProxy* p_1 = (HwordAppViewSiteProxy*)((byte*)r + 4);
		if( Module1.ResolveAppViewSite((NativeRef*)p_1) != null )
		{
			return Module1.ResolveAppViewSiteTarget((NativeRef*)p_1).GetViewPos();
		}
		return 0;
	}
	
	/// <summary>
	/// Returns the native site of the next app view proxy, after the same site null check as the
	/// other app-view bridges.
	/// </summary>
	internal static unsafe IHwordAppViewSite* GetNextAppViewSite(HwordAppViewSiteProxy* r)
	{
		HwordAppViewSiteProxy* p_1 = (HwordAppViewSiteProxy*)((byte*)r + 4);
		if( Module1.ResolveAppViewSite((NativeRef*)p_1) != null )
		{
			return (IHwordAppViewSite*)Module1.ResolveAppViewSiteTarget((NativeRef*)p_1).GetNextAppViewProxy().GetNativeSite();
		}
		return (IHwordAppViewSite*)0;
	}
	
	internal static unsafe IHwordAppViewSite* GetPreAppViewSite(HwordAppViewSiteProxy* r)
	{
		HwordAppViewSiteProxy* p_1 = (HwordAppViewSiteProxy*)((byte*)r + 4);
		if( Module1.ResolveAppViewSite((NativeRef*)p_1) != null )
		{
			return (IHwordAppViewSite*)Module1.ResolveAppViewSiteTarget((NativeRef*)p_1).GetPreAppViewProxy().GetNativeSite();
		}
		return (IHwordAppViewSite*)0;
	}
	
	internal static unsafe void ActivateAppView(HwordAppViewSiteProxy* r)
	{
		HwordAppViewSiteProxy* p_1 = (HwordAppViewSiteProxy*)((byte*)r + 4);
		if( Module1.ResolveAppViewSite((NativeRef*)p_1) != null )
		{
			Module1.ResolveAppViewSiteTarget((NativeRef*)p_1).Activate();
		}
	}
	
	/// <summary>
	/// Always returns null; r is not read.
	/// </summary>
	internal static unsafe IHwordFrame* GetNullFrame(HwordAppViewSiteProxy* r)
	{		
		return null;
	}
	
	[SecurityCritical, DebuggerStepThrough]
	internal static unsafe NativeRef* SetAppViewSiteTarget(NativeRef* r, IHwordAppViewSiteProxy t)
	{
		GCHandle handle = (GCHandle)new IntPtr( *(int*)r );
		handle.Target = t;
		return r;
	}
	
	[SecuritySafeCritical]
	internal static unsafe IHwordAppViewSiteProxy ResolveAppViewSite(NativeRef* r)
	{
		return (IHwordAppViewSiteProxy)((GCHandle)new IntPtr( *(int*)r )).Target;
	}
	
	[SecuritySafeCritical]
	internal static unsafe IHwordAppViewSiteProxy ResolveAppViewSiteTarget(NativeRef* r)
	{
		return (IHwordAppViewSiteProxy)((GCHandle)new IntPtr( *(int*)r )).Target;
	}
	
	[DebuggerStepThrough, SecurityCritical]
	internal static unsafe NativeSlot* SetAppViewTarget(NativeSlot* r, HwordAppViewProxy t)
	{
		GCHandle handle = (GCHandle)new IntPtr( *(int*)r );
		handle.Target = t;
		return r;
	}
	
	[SecuritySafeCritical]
	internal static unsafe HwordAppViewProxy ResolveAppView(NativeSlot* r)
	{
		return (HwordAppViewProxy)((GCHandle)new IntPtr( *(int*)r )).Target;
	}
	
	/// <summary>
	/// Clears *ppObj first, so the caller never keeps a stale pointer. It then reports failure with
	/// a fixed negative HRESULT for every interface id.
	/// </summary>
	internal static unsafe int QueryViewInterface(HwordViewSiteProxy* r, _GUID* iid, void** ppObj)
	{
		*(int*)ppObj = 0;
		return -2147467262;
	}
	
	/// <summary>
	/// Reference counts are not tracked: AddRef and Release both report 1 and never free anything,
	/// so the object's lifetime is not tied to these calls.
	/// </summary>
	internal static unsafe uint AddRefViewSite(HwordViewSiteProxy* r)
	{
		return 1;
	}
	
	internal static unsafe uint ReleaseViewSite(HwordViewSiteProxy* r)
	{
		return 1;
	}
	
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool TryGetViewScrollInfo(HwordViewSiteProxy* r, int bar, tagSCROLLINFO* pinfo)
	{
		ScrollInfo p_3;
		HwordViewSiteProxy* p_1 = (HwordViewSiteProxy*)((byte*)r + 4);
		if( Object.ReferenceEquals(Module1.ResolveViewSite((NativeBuffer*)p_1), null) == false )
		{
			p_3 = new ScrollInfo();
			Module1.ResolveViewSiteTarget((NativeBuffer*)p_1).GetScrollInfo(bar, p_3);
			*(int*)((byte*)pinfo + 8) = p_3.nMin;
			*(int*)((byte*)pinfo + 12) = p_3.nMax;
			*(int*)((byte*)pinfo + 16) = p_3.nPage;
			*(int*)((byte*)pinfo + 20) = p_3.nPos;
			*(int*)((byte*)pinfo + 24) = p_3.nTrackPos;
		}
		return true;
	}
	
	internal static unsafe void SetViewScrollInfo(HwordViewSiteProxy* r, int bar, tagSCROLLINFO* pinfo, [MarshalAs(UnmanagedType.U1)] bool redraw)
	{
		ScrollInfo p_3;
		HwordViewSiteProxy* p_1 = (HwordViewSiteProxy*)((byte*)r + 4);
		if( Object.ReferenceEquals(Module1.ResolveViewSite((NativeBuffer*)p_1), null) == false )
		{
			p_3 = new ScrollInfo();
			p_3.nMin = *(int*)((byte*)pinfo + 8);
			p_3.nMax = *(int*)((byte*)pinfo + 12);
			p_3.nPage = *(int*)((byte*)pinfo + 16);
			p_3.nPos = *(int*)((byte*)pinfo + 20);
			p_3.nTrackPos = *(int*)((byte*)pinfo + 24);
			Module1.ResolveViewSiteTarget((NativeBuffer*)p_1).SetScrollInfo(bar, p_3);
		}
	}
	
	/// <summary>
	/// Reads the view proxy from the slot eight bytes in and returns its native view pointer.
	/// </summary>
	internal static unsafe IHwordView* GetNativeView(HwordViewSiteProxy* r)
	{
		return Module1.ResolveView((NativeHandle2*)((byte*)r + 8)).GetNativeView();
	}
	
	/// <summary>
	/// Requires a live target in the slot four bytes in; unlike the scroll bridges, no null check
	/// is made.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsViewFullScreen(HwordViewSiteProxy* r)
	{
		return Module1.ResolveViewSiteTarget((NativeBuffer*)((byte*)r + 4)).IsFullScreen();
	}
	
	internal static unsafe void SetViewFullScreen(HwordViewSiteProxy* r, [MarshalAs(UnmanagedType.U1)] bool bSet)
	{
		Module1.ResolveViewSiteTarget((NativeBuffer*)((byte*)r + 4)).SetFullScreen(bSet);
	}
	
	[SecurityCritical, DebuggerStepThrough]
	internal static unsafe NativeBuffer* SetViewSiteTarget(NativeBuffer* r, IHwordViewSiteProxy t)
	{
		GCHandle handle = (GCHandle)new IntPtr( *(int*)r );
		handle.Target = t;
		return r;
	}
	
	[SecuritySafeCritical]
	internal static unsafe IHwordViewSiteProxy ResolveViewSite(NativeBuffer* r)
	{
		return (IHwordViewSiteProxy)((GCHandle)new IntPtr( *(int*)r )).Target;
	}
	
	[SecuritySafeCritical]
	internal static unsafe IHwordViewSiteProxy ResolveViewSiteTarget(NativeBuffer* r)
	{
		return (IHwordViewSiteProxy)((GCHandle)new IntPtr( *(int*)r )).Target;
	}
	
	[SecuritySafeCritical]
	internal static unsafe HwordViewProxy ResolveView(NativeHandle2* r)
	{
		return (HwordViewProxy)((GCHandle)new IntPtr( *(int*)r )).Target;
	}
	
	internal static unsafe void ReleaseStdStorage(std.StdStorage* r)
	{
		Module1.DestroyStdStorage(r, true, 0u);
	}
	
	[SpecialName]
	internal static unsafe NativeSmartTagState* CopySmartTagHandle(NativeSmartTagState* t, NativeSmartTagState* r)
	{
		GCHandle sourceHandle = (GCHandle)new IntPtr( *(int*)r );
		*(int*)t = (int)((IntPtr)GCHandle.Alloc(sourceHandle.Target)).ToPointer();
		return t;
	}
	
	[DebuggerStepThrough, SecurityCritical]
	internal static unsafe void FreeSmartTagHandle(NativeSmartTagState* r)
	{
		((GCHandle)new IntPtr( *(int*)r )).Free();
		*(int*)r = 0;
	}
	
	/// <summary>
	/// Wraps the native window handle in an IntPtr before forwarding. The manager site in the slot
	/// four bytes in must be live.
	/// </summary>
	internal static unsafe void CloseSmartTag(HwordSmartTagManagerSiteProxy* r, HWND__* hwnd, [MarshalAs(UnmanagedType.U1)] bool allClose)
	{
		IntPtr p_3 = new IntPtr(hwnd);
		Module1.ResolveSmartTagManagerSite((NativeSmartTagState*)((byte*)r + 4)).CloseSmartTag(p_3, allClose);
	}
	
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool UpdateSmartTagPosition(HwordSmartTagManagerSiteProxy* r, HWND__* hwnd, [MarshalAs(UnmanagedType.U1)] bool reCalc)
	{
		IntPtr p_3 = new IntPtr(hwnd);
		return Module1.ResolveSmartTagManagerSite((NativeSmartTagState*)((byte*)r + 4)).UpdateSmartTagPos(p_3, reCalc);
	}
	
	[SecuritySafeCritical]
	internal static unsafe IHwordSmartTagManagerSiteProxy ResolveSmartTagManagerSite(NativeSmartTagState* r)
	{
		return (IHwordSmartTagManagerSiteProxy)((GCHandle)new IntPtr( *(int*)r )).Target;
	}
	
	/// <summary>
	/// Passes a function pointer to RunExitHandlers to _atexit_m.
	/// </summary>
	internal static unsafe void RegisterExitHandler()
	{
		Module1._atexit_m((delegate*<void>)(&Module1.RunExitHandlers));
	}
	
	internal static unsafe void DisposeLogicError(std.logic_error* r)
	{
		Module1.DestroyException((std.exception*)r);
	}
	
	internal static unsafe void FreeStdBlock(std.StdBlock* r)
	{
		delete((void*)*(int*)r);
	}
	
	internal static unsafe std.TreeNodeIterator* InitNodeIterator(std.TreeNodeIterator* r, std.TreeNode* _Pnode, std.TreeNodeList* _Plist)
	{
		*(int*)r = (int)_Pnode;
		return r;
	}
	
	/// <summary>
	/// Frees a tree, and a node whose byte at offset 13 is non-zero ends the walk. For every other
	/// node it recurses into the subtree linked at offset 8 and then follows the link at offset 0
	/// in the loop, so recursion depth grows only with offset-8 links. Before each node is deleted,
	/// the NativeMemoryBlock stored at its offset 16 is released.
	/// </summary>
	internal static unsafe void DestroyTree(std.Tree* r, std.TreeNode* _Rootnode)
	{
		std.TreeNode* p_2 = _Rootnode;
		if( *((sbyte*)_Rootnode + 13) == 0 )
		{
			do
			{
				Module1.DestroyTree(r, (std.TreeNode*)*(int*)((byte*)p_2 + 8));
				// The next link is read before the node is deleted, because the node's memory is
				// freed right after.
				p_2 = (std.TreeNode*)*(int*)p_2;
				Module1.DestroyMemoryBlock((Talretec.Memory.NativeMemoryBlock*)((byte*)_Rootnode + 16));
				delete((void*)_Rootnode);
				_Rootnode = p_2;
			}
			while( *((sbyte*)p_2 + 13) == 0 );
		}
	}
	
	internal static unsafe void ResetTreeHead(std.TreeHeadPointer* r, std.TreeNode** _Ptr)
	{
	}
	
	/// <summary>
	/// Nodes are 20 bytes: 214748364 × 20 = 4,294,967,280 fits a uint, and one more would wrap. A
	/// zero count returns null, and an oversized count or an allocation failure calls
	/// ShutdownNativeRuntime and returns null.
	/// </summary>
	internal static unsafe std.TreeNode* AllocateTreeNodes(uint _Count, std.TreeNode* __unnamed001)
	{
		void* r = null;
		if( _Count != 0u )
		{
			if( 214748364u < _Count || (r = Module1.AllocateNativeMemory(_Count * 20u)) == null )
			{
				Module1.ShutdownNativeRuntime();
				return (std.TreeNode*)0;
			}
		}
		return (std.TreeNode*)r;
	}
	
	/// <summary>
	/// True unless __native_dllmain_reason is exactly 0 or 1; uint.MaxValue is tested separately
	/// but is also covered by the second test.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsNativeModuleLoading()
	{
		return __native_dllmain_reason == uint.MaxValue || (__native_dllmain_reason != 1u && __native_dllmain_reason != 0u);
	}
	
	internal static void ThrowNestedLoadFailure(Exception innerException, Exception nestedException)
	{
		throw new ModuleLoading.ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
	}
	
	internal static void ThrowModuleLoadFailure(String errorMessage)
	{
		throw new ModuleLoading.ModuleLoadException(errorMessage);
	}
	
	internal static void ThrowModuleLoadFailureWithInner(String errorMessage, Exception innerException)
	{
		throw new ModuleLoading.ModuleLoadException(errorMessage, innerException);
	}
	
	internal static void RegisterUninitializer(EventHandler handler)
	{
		ModuleLoading.ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
	}
	
	/// <summary>
	/// Builds the Guid from the standard 16-byte GUID layout: a 32-bit field at offset 0, two
	/// 16-bit fields at offsets 4 and 6, and eight single bytes at offsets 8 through 15.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe Guid ToGuid(_GUID* guid)
	{
		Guid r = new Guid((uint)*(int*)guid, *(ushort*)((byte*)guid + 4), *(ushort*)((byte*)guid + 6), *((byte*)guid + 8), *((byte*)guid + 9), *((byte*)guid + 10), *((byte*)guid + 11), *((byte*)guid + 12), *((byte*)guid + 13), *((byte*)guid + 14), *((byte*)guid + 15));
		return r;
	}
	
	/// <summary>
	/// The cookie argument is not read; the method keeps a boxed constant alive and always returns
	/// 0.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe int KeepCookieAlive(void* cookie)
	{
		GC.KeepAlive(2147483647);
		return 0;
	}
	
	/// <summary>
	/// True while startup work remains: either vtables are needed but not yet initialized, or
	/// native data is needed, not yet initialized, and __native_startup_state is still 0.
	/// </summary>
	[SecuritySafeCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsNativeStartupPending()
	{
		return (Module1.NeedsVtableInitialization() && !Module1.VtablesInitialized) || (Module1.NeedsNativeInitialization() && !Module1.NativeDataInitialized && (int)__native_startup_state == 0);
	}
	
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsNativeInitialized()
	{
		return Module1.NativeInitialized;
	}
	
	/// <summary>
	/// Zeroes ProgressTotal, while ResetNativeStateWc below zeroes ProgressCounter.
	/// </summary>
	internal static void ResetNativeStateWm()
	{
		Module1.ProgressTotal = 0;
	}
	
	internal static void ResetNativeStateWc()
	{
		Module1.ProgressCounter = 0;
	}
}
