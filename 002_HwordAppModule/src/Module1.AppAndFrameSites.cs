unsafe partial class Module1
{
/// <summary>
/// Stores bOn unchanged in the word at offset 4, so any nonzero value stays as given rather than
/// becoming 1.
/// </summary>
internal static void SetEnabled(HwordAppModule.CHwordCmdUI* self, int bOn)
{
	*(int*)((byte*)self + 4) = bOn;
}

/// <summary>
/// Stores nCheck unchanged at offset 8; no range is enforced, so values other than 0 and 1 are kept
/// too.
/// </summary>
internal static void SetChecked(HwordAppModule.CHwordCmdUI* self, int nCheck)
{
	*(int*)((byte*)self + 8) = nCheck;
}

/// <summary>
/// Measures szText up to its zero terminator and assigns that many characters to the wide string at
/// offset 12; szText is read before any check, so it must be a valid zero-terminated pointer. For
/// "OK", end moves from index 0 to 1, then to 2 where the zero is, giving length 2.
/// </summary>
internal static void SetText(HwordAppModule.CHwordCmdUI* self, ushort* szText)
{
	uint length;
	// An empty string gets length 0 without scanning; otherwise the first character is known to be
	// nonzero, so the do-while can start by stepping past it.
	if (szText[0] == 0)
	{
		length = 0u;
	}
	else
	{
		var end = szText;
		do
		{
			end++;
		} while (*end != 0);
		length = (uint)(end - szText);
	}
	AssignWideString((std.WideString*)((byte*)self + 12), szText, length);
}

/// <summary>
/// These command UI queries are fixed: no target, id 0, flags 0, and TryGetInterface returns 0
/// without writing ppvObj.
/// </summary>
internal static IUnknown* GetCommandTarget(HwordAppModule.CHwordCmdUI* self) => null;

internal static uint GetCommandId(HwordAppModule.CHwordCmdUI* self) => 0;

internal static uint GetCommandFlags(HwordAppModule.CHwordCmdUI* self) => 0;

internal static int TryGetInterface(HwordAppModule.CHwordCmdUI* self, _GUID* iid, void** ppvObj) => 0;

/// <summary>
/// Resets the text that SetText stores at offset 12, using the same tidy call as ResetState.
/// </summary>
internal static void RefreshCommand(HwordAppModule.CHwordCmdUI* self)
{
	TidyWideString((std.WideString*)((byte*)self + 12), true, 0u);
}

/// <summary>
/// The root's first word holds a native address, which is handed to FreeNativeMemory.
/// </summary>
internal static void ReleaseHandle(msclr.interop.details.AppSiteProxyRoot* self)
{
	FreeNativeMemory((void*)*(int*)self);
}

internal static void ResetState(std.WideString* self)
{
	TidyWideString(self, true, 0u);
}

/// <summary>
/// This two-argument delete does nothing; it is the one InsertPointer's cleanup calls, so that
/// cleanup frees nothing.
/// </summary>
internal static void delete(void* A_0, void* A_1)
{
}

/// <summary>
/// Same length scan as SetText but on any wide string, returning what AssignWideString returns;
/// "abc" gives length 3.
/// </summary>
internal static std.WideString* SetFromString(std.WideString* self, ushort* _Ptr)
{
	uint length;
	if (_Ptr[0] == 0)
	{
		length = 0u;
	}
	else
	{
		var end = _Ptr;
		do
		{
			end++;
		} while (*end != 0);
		length = (uint)(end - _Ptr);
	}
	return AssignWideString(self, _Ptr, length);
}

/// <summary>
/// Copying a handle slot allocates a second, independent handle to the same target, so the source
/// and the copy must each be freed on their own; freeing one leaves the other valid.
/// </summary>
[System.Runtime.CompilerServices.SpecialName]
internal static unsafe NativeHandle* CloneHandle(NativeHandle* target, NativeHandle* source)
{
	var sourceHandle = (System.Runtime.InteropServices.GCHandle)new System.IntPtr(*(int*)source);
	*(int*)target = ((System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(sourceHandle.Target)).ToInt32();
	return target;
}

/// <summary>
/// Frees the handle and zeroes the slot, so the stored value cannot be reused as a live handle.
/// </summary>
[System.Security.SecurityCritical]
[System.Diagnostics.DebuggerStepThrough]
internal static unsafe void FreeHandle(NativeHandle* handle)
{
	((System.Runtime.InteropServices.GCHandle)new System.IntPtr(*(int*)handle)).Free();
	*(int*)handle = 0;
}

/// <summary>
/// Appends *_Val to a vector of 4-byte pointers laid out as begin at 0, last at 4 and
/// end-of-capacity at 8. When _Val points into the vector's own storage, its position is saved as
/// an index before ReserveVector, which may move the storage, and the element is read again from
/// the new buffer: with begin 0x1000 and _Val 0x1008 the index is 2, and after a move to 0x2000 the
/// value is read from 0x2008.
/// </summary>
internal static unsafe void InsertPointer(std.ClipboardSiteVector* self, TalretecOfficeUtil.IClipboardSite** _Val)
{
	var last = (uint)*(int*)((byte*)self + 4);
	// _Val lies outside [begin, last) when it is at or past last or below begin; such a value does
	// not move when the buffer grows.
	if (((uint)_Val >= last) || ((uint)*(int*)self > (uint)_Val))
	{
		// The vector is full when last equals end-of-capacity; room for one more element is
		// reserved before writing.
		if ((int)last == *(int*)((byte*)self + 8))
		{
			ReserveVector(self, 1u);
		}
		var slot = (TalretecOfficeUtil.IClipboardSite**)*(int*)((byte*)self + 4);
		if (slot != null)
		{
			*(int*)slot = *(int*)_Val;
		}
		*(int*)((byte*)self + 4) = *(int*)((byte*)self + 4) + 4;
	}
	else
	{
		// The byte distance shifted right by 2, that is divided by the 4-byte element size, gives
		// the element index.
		var index = ((int)_Val - *(int*)self) >> 2;
		if ((int)last == *(int*)((byte*)self + 8))
		{
			ReserveVector(self, 1u);
		}
		var element = (TalretecOfficeUtil.IClipboardSite**)(index * 4 + *(int*)self);
		var slot = (TalretecOfficeUtil.IClipboardSite**)*(int*)((byte*)self + 4);
		var placed = slot;
		var constructed = false;
		try
		{
			if (slot != null)
				*(int*)slot = *(int*)element;
			constructed = true;
		}
		finally
		{
			if (!constructed)
				delete((void*)placed, (void*)slot);
		}
		*(int*)((byte*)self + 4) = *(int*)((byte*)self + 4) + 4;
	}
}

/// <summary>
/// Empties the vector by setting last back to begin; the buffer and its capacity stay for reuse.
/// </summary>
internal static unsafe void ClearContainer(std.ClipboardSiteVector* self)
{
	DestroyContainerBase((std._Container_base0*)self);
	*(int*)((byte*)self + 4) = *(int*)self;
}

/// <summary>
/// An empty vector, with begin 0, is left alone; otherwise the buffer is freed and all three words
/// are zeroed so the vector owns nothing.
/// </summary>
internal static unsafe void ReleaseBuffer(std.ClipboardSiteVector* self)
{
	if (*(int*)self != 0)
	{
		DestroyContainerBase((std._Container_base0*)self);
		delete((void*)*(int*)self);
		*(int*)self = 0;
		*(int*)((byte*)self + 4) = 0;
		*(int*)((byte*)self + 8) = 0;
	}
}

/// <summary>
/// Copies the pointers in [_First, _Last) to _Dest with memmove, which allows overlapping ranges,
/// and returns the end of the copied range: for 3 pointers, 12 bytes are moved and _Dest + 12 is
/// returned.
/// </summary>
internal static TalretecOfficeUtil.IClipboardSite** CopyPointers(TalretecOfficeUtil.IClipboardSite** _First, TalretecOfficeUtil.IClipboardSite** _Last, TalretecOfficeUtil.IClipboardSite** _Dest, std.ClipboardSiteAllocator* _UFirst, TalretecOfficeUtil.IClipboardSite** _ULast, std._Scalar_ptr_iterator_tag iteratorTag)
{
	// Dividing by 4 and multiplying back rounds the byte count down to whole pointers.
	var byteCount = (uint)((((int)_Last - (int)_First) >> 2) * 4);
	return (TalretecOfficeUtil.IClipboardSite**)((byte*)memmove((void*)_Dest, (void*)_First, byteCount) + (int)byteCount);
}

/// <summary>
/// Reads the managed app site through the handle at offset 4 and returns the native frame of its
/// active frame proxy, or null when there is no site or no active frame.
/// </summary>
internal static CHwordFrame* GetActiveFrame(HwordAppModule.HwordAppSiteProxy* self)
{
	var site = (NativeHandle*)((byte*)self + 4);
	if (GetSiteTarget(site) != null && GetSiteInstance(site).GetActiveFrameProxy() != null)
		return GetSiteInstance(site).GetActiveFrameProxy().GetNativeFrame();
	return null;
}

/// <summary>
/// Returns 0 when the handle's target is null.
/// </summary>
internal static int GetFrameCount(HwordAppModule.HwordAppSiteProxy* self)
{
	var site = (NativeHandle*)((byte*)self + 4);
	if (GetSiteTarget(site) != null)
		return GetSiteInstance(site).GetFrameCount();
	return 0;
}

/// <summary>
/// Null comes back both when there is no site and when the site has no frame at that index; the
/// index is passed on without any range check here.
/// </summary>
internal static CHwordFrame* GetFrameByIndex(HwordAppModule.HwordAppSiteProxy* self, int index)
{
	var site = (NativeHandle*)((byte*)self + 4);
	if (GetSiteTarget(site) != null)
	{
		HwordAppModule.HwordFrameProxy frame = GetSiteInstance(site).GetFrameByIndex(index);
		if (frame != null)
			return frame.GetNativeFrame();
	}
	return null;
}

/// <summary>
/// Quit is forwarded only while a managed site is attached; otherwise the call does nothing.
/// </summary>
internal static void QuitApp(HwordAppModule.HwordAppSiteProxy* self)
{
	var site = (NativeHandle*)((byte*)self + 4);
	if (GetSiteTarget(site) != null)
		GetSiteInstance(site).Quit();
}

/// <summary>
/// The message is converted to a managed string before the site check, so the conversion happens
/// even when the call is then dropped; EndAgentCall and RunActor work the same way.
/// </summary>
internal static unsafe void BeginAgentCall(HwordAppModule.HwordAppSiteProxy* self, ushort* message)
{
	var text = TalretecBaseModule.MarshalUtil.ToNetString(message);
	var site = (NativeHandle*)((byte*)self + 4);
	if (GetSiteTarget(site) != null)
		GetSiteInstance(site).BeginAgent(text);
}

internal static unsafe void EndAgentCall(HwordAppModule.HwordAppSiteProxy* self, ushort* message)
{
	var text = TalretecBaseModule.MarshalUtil.ToNetString(message);
	var site = (NativeHandle*)((byte*)self + 4);
	if (GetSiteTarget(site) != null)
		GetSiteInstance(site).EndAgent(text);
}

internal static unsafe void RunActor(HwordAppModule.HwordAppSiteProxy* self, ushort* actorName)
{
	var text = TalretecBaseModule.MarshalUtil.ToNetString(actorName);
	var site = (NativeHandle*)((byte*)self + 4);
	if (GetSiteTarget(site) != null)
		GetSiteInstance(site).RunActor(text);
}

/// <summary>
/// Replaces the handle's target in place: the stored handle value is unchanged, so native objects
/// holding this slot keep working and now reach the new site.
/// </summary>
[System.Security.SecurityCritical]
[System.Diagnostics.DebuggerStepThrough]
internal static unsafe NativeHandle* SetHandleTarget(NativeHandle* self, HwordAppModule.IHwordAppSiteProxy target)
{
	var handle = (System.Runtime.InteropServices.GCHandle)new System.IntPtr(*(int*)self);
	handle.Target = (object)target;
	return self;
}

/// <summary>
/// GetSiteTarget and GetSiteInstance read the same handle target; callers use the first as the null
/// test and the second for the call. A target that is not an IHwordAppSiteProxy makes the cast
/// throw.
/// </summary>
[System.Security.SecuritySafeCritical]
internal static unsafe HwordAppModule.IHwordAppSiteProxy GetSiteTarget(NativeHandle* handle)
{
	return (HwordAppModule.IHwordAppSiteProxy)((System.Runtime.InteropServices.GCHandle)new System.IntPtr(*(int*)handle)).Target;
}

[System.Security.SecuritySafeCritical]
internal static unsafe HwordAppModule.IHwordAppSiteProxy GetSiteInstance(NativeHandle* handle)
{
	return (HwordAppModule.IHwordAppSiteProxy)((System.Runtime.InteropServices.GCHandle)new System.IntPtr(*(int*)handle)).Target;
}

/// <summary>
/// Same cloning rule as CloneHandle, applied to this slot type: a new independent handle to the
/// same target, which must be freed separately.
/// </summary>
[System.Runtime.CompilerServices.SpecialName]
internal static unsafe NativeRef* CloneHandleTo(NativeRef* target, NativeRef* source)
{
	var sourceHandle = (System.Runtime.InteropServices.GCHandle)new System.IntPtr(*(int*)source);
	*(int*)target = ((System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(sourceHandle.Target)).ToInt32();
	return target;
}

[System.Diagnostics.DebuggerStepThrough]
[System.Security.SecurityCritical]
internal static unsafe void FreeHandleRef(NativeRef* handle)
{
	((System.Runtime.InteropServices.GCHandle)new System.IntPtr(*(int*)handle)).Free();
	*(int*)handle = 0;
}

[System.Runtime.CompilerServices.SpecialName]
internal static unsafe NativeSlot* CloneHandleRef(NativeSlot* target, NativeSlot* source)
{
	var sourceHandle = (System.Runtime.InteropServices.GCHandle)new System.IntPtr(*(int*)source);
	*(int*)target = ((System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(sourceHandle.Target)).ToInt32();
	return target;
}

[System.Diagnostics.DebuggerStepThrough]
[System.Security.SecurityCritical]
internal static unsafe void FreeHandleSlot(NativeSlot* handle)
{
	((System.Runtime.InteropServices.GCHandle)new System.IntPtr(*(int*)handle)).Free();
	*(int*)handle = 0;
}

/// <summary>
/// Move-assigns a vector: self's three words are zeroed and its container base swapped with
/// _Right's, then self takes _Right's begin, last and end, and _Right is zeroed so it is left empty
/// and owns no buffer.
/// </summary>
internal static unsafe std.CtrlProxyVector* MoveAssignContainer(std.CtrlProxyVector* self, std.CtrlProxyVector* _Right)
{
	*(int*)self = 0;
	*(int*)((byte*)self + 4) = 0;
	*(int*)((byte*)self + 8) = 0;
	SwapContainerBase((std._Container_base0*)self, (std._Container_base0*)_Right);
	*(int*)self = *(int*)_Right;
	*(int*)((byte*)self + 4) = *(int*)((byte*)_Right + 4);
	*(int*)((byte*)self + 8) = *(int*)((byte*)_Right + 8);
	*(int*)_Right = 0;
	*(int*)((byte*)_Right + 4) = 0;
	*(int*)((byte*)_Right + 8) = 0;
	return self;
}

/// <summary>
/// Delegates to ClearContainerStorage, which frees the buffer and zeroes the three words when a
/// buffer exists.
/// </summary>
internal static unsafe void ResetContainer(std.CtrlProxyVector* self)
{
	ClearContainerStorage(self);
}

internal static unsafe void ClearContainerStorage(std.CtrlProxyVector* self)
{
	if (*(int*)self != 0)
	{
		DestroyContainerBase((std._Container_base0*)self);
		delete((void*)*(int*)self);
		*(int*)self = 0;
		*(int*)((byte*)self + 4) = 0;
		*(int*)((byte*)self + 8) = 0;
	}
}

/// <summary>
/// Deep-copies a color effect: null gives null; otherwise 12 bytes are allocated and
/// BlendColorEffect builds the copy from ptr. If that throws, the finally frees the 12 bytes and
/// the exception continues; a null allocation makes the result null.
/// </summary>
internal static unsafe Talretec.Shape.ColorEffect* CloneColorEffect(Talretec.Shape.ColorEffect* ptr)
{
	if (ptr == null)
		return null;
	var effect = (Talretec.Shape.ColorEffect*)AllocateNativeMemory(12u);
	var constructed = false;
	Talretec.Shape.ColorEffect* copy;
	try
	{
		copy = effect != null ? BlendColorEffect(effect, ptr) : null;
		constructed = true;
	}
	finally
	{
		if (!constructed)
			delete((void*)effect);
	}
	return copy;
}

/// <summary>
/// The holder's first word is the owned effect, which is released and freed if present. The word
/// itself is not cleared, so the holder must not be destroyed twice.
/// </summary>
internal static unsafe void DestroyColorEffect(std.ColorEffectHolder* self)
{
	var effect = (Talretec.Shape.ColorEffect*)*(int*)self;
	if (effect != null)
	{
		ReleaseColorEffect(effect);
		delete((void*)effect);
	}
}

/// <summary>
/// Frees the buffer whose address is in the allocator's first word.
/// </summary>
internal static unsafe void DeleteBuffer(std.ViewPointAllocator* self)
{
	delete((void*)*(int*)self);
}

/// <summary>
/// Zeroes the head and size words, then stores a freshly built head node in the first word.
/// </summary>
internal static unsafe std.PropertyList* InitContainer(std.PropertyList* self, std.PropertyListAllocator* _Al)
{
	*(int*)self = 0;
	*(int*)((byte*)self + 4) = 0;
	*(int*)self = (int)BuildListHead((std.PropertyListNodes*)self);
	return self;
}

/// <summary>
/// Frees every node below _Rootnode: a node whose byte at offset 13 is nonzero ends the walk, and
/// for each other node the subtree at offset 8 is destroyed recursively before the loop moves to
/// the node at offset 0 and deletes the current one. Recursion follows only the offset-8 links; the
/// offset-0 chain is walked by the loop.
/// </summary>
internal static unsafe void DestroyTree(std.PropertyTree* self, std.PropertyTreeNode* _Rootnode)
{
	var node = _Rootnode;
	if (*(sbyte*)((byte*)_Rootnode + 13) == 0)
	{
		do
		{
			DestroyTree(self, (std.PropertyTreeNode*)*(int*)((byte*)node + 8));
			node = (std.PropertyTreeNode*)*(int*)node;
			delete((void*)_Rootnode);
			_Rootnode = node;
		} while (*(sbyte*)((byte*)node + 13) == 0);
	}
}

/// <summary>
/// Allocates room for _Count nodes of 20 bytes each; zero returns null without allocating. Counts
/// above uint.MaxValue / 20 = 214748364 would overflow the byte size, so 214748365 is refused: that
/// path, like a failed allocation, calls ShutdownNativeRuntime and returns null.
/// </summary>
internal static unsafe std.PropertyTreeNode* AllocateNodes(uint _Count, std.PropertyTreeNode* allocator)
{
	void* nodes = null;
	if (_Count != 0)
	{
		if ((uint.MaxValue / 0x14u) < _Count)
		{
			ShutdownNativeRuntime();
			return null;
		}
		nodes = AllocateNativeMemory(_Count * 20u);
		if (nodes == null)
		{
			ShutdownNativeRuntime();
			return null;
		}
	}
	return (std.PropertyTreeNode*)nodes;
}

[System.Runtime.CompilerServices.SpecialName]
internal static unsafe NativeCoreStruct* CloneHandleCs(NativeCoreStruct* target, NativeCoreStruct* source)
{
	var sourceHandle = (System.Runtime.InteropServices.GCHandle)new System.IntPtr(*(int*)source);
	*(int*)target = ((System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(sourceHandle.Target)).ToInt32();
	return target;
}

/// <summary>
/// Frees the frame-site handle and zeroes its slot; DestroyFrameSiteProxy uses it.
/// </summary>
[System.Security.SecurityCritical]
[System.Diagnostics.DebuggerStepThrough]
internal static unsafe void FreeHandleCs(NativeCoreStruct* handle)
{
	((System.Runtime.InteropServices.GCHandle)new System.IntPtr(*(int*)handle)).Free();
	*(int*)handle = 0;
}

/// <summary>
/// Like each frame-site forwarder below, reads the managed site through the handle at offset 4,
/// checks ResolveFrameSite for null and calls through ResolveFrameSiteTarget only when a site is
/// attached; otherwise it does nothing or returns false, 0, 0.0 or null.
/// </summary>
internal static unsafe void RefreshLayout(HwordAppModule.HwordFrameSiteProxy* self)
{
	var site = (NativeCoreStruct*)((byte*)self + 4);
	if (ResolveFrameSite(site) != null)
		ResolveFrameSiteTarget(site).UpdateLayout();
}

/// <summary>
/// Reuses the document manager's proxy for doc or creates one; this happens even without an
/// attached site, and OnDocumentOpened is called only when both a proxy and a site exist.
/// </summary>
internal static unsafe void OpenDocumentProxy(HwordAppModule.HwordFrameSiteProxy* self, IHwordDocument* doc)
{
	HwordAppModule.HwordDocProxy docProxy = HwordAppModule.HwordDocumentManagerProxy.GetInst().GetDocumentProxy(doc);
	if (docProxy == null)
		docProxy = HwordAppModule.HwordDocumentManagerProxy.GetInst().CreateDocumentProxy(doc);
	if (docProxy != null && ResolveFrameSite((NativeCoreStruct*)((byte*)self + 4)) != null)
		ResolveFrameSiteTarget((NativeCoreStruct*)((byte*)self + 4)).OnDocumentOpened(docProxy);
}

internal static unsafe void NotifyActiveDocumentChanged(HwordAppModule.HwordFrameSiteProxy* self, int bClose)
{
	var site = (NativeCoreStruct*)((byte*)self + 4);
	if (ResolveFrameSite(site) != null)
		ResolveFrameSiteTarget(site).OnActiveDocumentChanged(bClose);
}

internal static unsafe void NotifyDocumentModified(HwordAppModule.HwordFrameSiteProxy* self)
{
	var site = (NativeCoreStruct*)((byte*)self + 4);
	if (ResolveFrameSite(site) != null)
		ResolveFrameSiteTarget(site).OnDocumentModified();
}

internal static unsafe void OpenBrailleDocument(HwordAppModule.HwordFrameSiteProxy* self)
{
	var site = (NativeCoreStruct*)((byte*)self + 4);
	if (ResolveFrameSite(site) != null)
		ResolveFrameSiteTarget(site).OpenBrailleDocument();
}

/// <summary>
/// The U1 marshalling used on bool returns and parameters in these forwarders makes each a one-byte
/// value at the native boundary.
/// </summary>
[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
internal static unsafe bool CreateNewDocument(HwordAppModule.HwordFrameSiteProxy* self)
{
	var site = (NativeCoreStruct*)((byte*)self + 4);
	if (ResolveFrameSite(site) != null)
		return ResolveFrameSiteTarget(site).NewDocument();
	return false;
}

[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
internal static unsafe bool OpenDocumentFile(HwordAppModule.HwordFrameSiteProxy* self, ushort* filePath, int openType, int openAttr)
{
	var site = (NativeCoreStruct*)((byte*)self + 4);
	if (ResolveFrameSite(site) != null)
		return ResolveFrameSiteTarget(site).OpenDocument(TalretecBaseModule.MarshalUtil.ToNetString(filePath), openType, openAttr);
	return false;
}

[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
internal static unsafe bool CloseDocument(HwordAppModule.HwordFrameSiteProxy* self)
{
	var site = (NativeCoreStruct*)((byte*)self + 4);
	if (ResolveFrameSite(site) != null)
		return ResolveFrameSiteTarget(site).CloseDocument();
	return false;
}

internal static unsafe void CloseFrame(HwordAppModule.HwordFrameSiteProxy* self)
{
	var site = (NativeCoreStruct*)((byte*)self + 4);
	if (ResolveFrameSite(site) != null)
		ResolveFrameSiteTarget(site).CloseFrame();
}

[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
internal static unsafe bool SaveDocument(HwordAppModule.HwordFrameSiteProxy* self)
{
	var site = (NativeCoreStruct*)((byte*)self + 4);
	if (ResolveFrameSite(site) != null)
		return ResolveFrameSiteTarget(site).Save();
	return false;
}

[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
internal static unsafe bool SaveDocumentAs(HwordAppModule.HwordFrameSiteProxy* self)
{
	var site = (NativeCoreStruct*)((byte*)self + 4);
	if (ResolveFrameSite(site) != null)
		return ResolveFrameSiteTarget(site).SaveAs();
	return false;
}

/// <summary>
/// The managed IntPtr is converted back to the native window pointer.
/// </summary>
internal static unsafe HWND__* GetWindowHandle(HwordAppModule.HwordFrameSiteProxy* self)
{
	var site = (NativeCoreStruct*)((byte*)self + 4);
	if (ResolveFrameSite(site) != null)
		return (HWND__*)ResolveFrameSiteTarget(site).GetWindowHandle().ToPointer();
	return null;
}

internal static unsafe void SetViewSplit(HwordAppModule.HwordFrameSiteProxy* self, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bSplit)
{
	var site = (NativeCoreStruct*)((byte*)self + 4);
	if (ResolveFrameSite(site) != null)
		ResolveFrameSiteTarget(site).SetViewSplit(bSplit);
}

[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
internal static unsafe bool GetViewSplit(HwordAppModule.HwordFrameSiteProxy* self)
{
	var site = (NativeCoreStruct*)((byte*)self + 4);
	if (ResolveFrameSite(site) != null)
		return ResolveFrameSiteTarget(site).GetViewSplit();
	return false;
}

internal static unsafe void SetSplitVerticalPercentage(HwordAppModule.HwordFrameSiteProxy* self, int percentage)
{
	var site = (NativeCoreStruct*)((byte*)self + 4);
	if (ResolveFrameSite(site) != null)
		ResolveFrameSiteTarget(site).SetSplitVerticalPercentage(percentage);
}

/// <summary>
/// Without a site the percentage is 0.0, though the matching setter takes an int.
/// </summary>
internal static unsafe double GetSplitVerticalPercentage(HwordAppModule.HwordFrameSiteProxy* self)
{
	var site = (NativeCoreStruct*)((byte*)self + 4);
	if (ResolveFrameSite(site) != null)
		return ResolveFrameSiteTarget(site).GetSplitVerticalPercentage();
	return (double)0;
}

internal static unsafe void SetCaption(HwordAppModule.HwordFrameSiteProxy* self, ushort* caption)
{
	var site = (NativeCoreStruct*)((byte*)self + 4);
	if (ResolveFrameSite(site) != null)
		ResolveFrameSiteTarget(site).SetCaption(TalretecBaseModule.MarshalUtil.ToNetString(caption));
}

internal static unsafe void SetWindowState(HwordAppModule.HwordFrameSiteProxy* self, int nState)
{
	var site = (NativeCoreStruct*)((byte*)self + 4);
	if (ResolveFrameSite(site) != null)
		ResolveFrameSiteTarget(site).SetWindowState(nState);
}

internal static unsafe int GetWindowState(HwordAppModule.HwordFrameSiteProxy* self)
{
	var site = (NativeCoreStruct*)((byte*)self + 4);
	if (ResolveFrameSite(site) != null)
		return ResolveFrameSiteTarget(site).GetWindowState();
	return 0;
}

internal static unsafe void SetDisplayRuler(HwordAppModule.HwordFrameSiteProxy* self, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bHorz, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bDisplay)
{
	var site = (NativeCoreStruct*)((byte*)self + 4);
	if (ResolveFrameSite(site) != null)
		ResolveFrameSiteTarget(site).SetDisplayRuler(bHorz, bDisplay);
}

[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
internal static unsafe bool GetDisplayRuler(HwordAppModule.HwordFrameSiteProxy* self, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bHorz)
{
	var site = (NativeCoreStruct*)((byte*)self + 4);
	if (ResolveFrameSite(site) != null)
		return ResolveFrameSiteTarget(site).GetDisplayRuler(bHorz);
	return false;
}

internal static unsafe void SetDisplayScrollbar(HwordAppModule.HwordFrameSiteProxy* self, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bHorz, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bDisplay)
{
	var site = (NativeCoreStruct*)((byte*)self + 4);
	if (ResolveFrameSite(site) != null)
		ResolveFrameSiteTarget(site).SetDisplayScrollbar(bHorz, bDisplay);
}

[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
internal static unsafe bool GetDisplayScrollbar(HwordAppModule.HwordFrameSiteProxy* self, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bHorz)
{
	var site = (NativeCoreStruct*)((byte*)self + 4);
	if (ResolveFrameSite(site) != null)
		return ResolveFrameSiteTarget(site).GetDisplayScrollbar(bHorz);
	return false;
}

/// <summary>
/// Follows the managed chain from the frame site to its frame-view site and that site's proxy, and
/// returns the proxy's native site pointer to the engine.
/// </summary>
internal static unsafe IHwordFrameViewSite* GetFrameViewSite(HwordAppModule.HwordFrameSiteProxy* self)
{
	var site = (NativeCoreStruct*)((byte*)self + 4);
	if (ResolveFrameSite(site) != null)
		return (IHwordFrameViewSite*)ResolveFrameSiteTarget(site).GetFrameViewSite().GetFrameViewProxy().GetFrameNativeSite();
	return null;
}

/// <summary>
/// Same chain for the active app view: the native site of its proxy is returned.
/// </summary>
internal static unsafe IHwordAppViewSite* GetActiveAppViewSite(HwordAppModule.HwordFrameSiteProxy* self)
{
	var site = (NativeCoreStruct*)((byte*)self + 4);
	if (ResolveFrameSite(site) != null)
		return (IHwordAppViewSite*)ResolveFrameSiteTarget(site).GetActiveAppViewSite().GetAppViewProxy().GetNativeSite();
	return null;
}

internal static unsafe void StartPreviewFrameMode(HwordAppModule.HwordFrameSiteProxy* self)
{
	var site = (NativeCoreStruct*)((byte*)self + 4);
	if (ResolveFrameSite(site) != null)
		ResolveFrameSiteTarget(site).StartPreviewFrameMode();
}

internal static unsafe void EndPreviewFrameMode(HwordAppModule.HwordFrameSiteProxy* self)
{
	var site = (NativeCoreStruct*)((byte*)self + 4);
	if (ResolveFrameSite(site) != null)
		ResolveFrameSiteTarget(site).EndPreviewFrameMode();
}

internal static unsafe void StartOleInplaceMode(HwordAppModule.HwordFrameSiteProxy* self)
{
	var site = (NativeCoreStruct*)((byte*)self + 4);
	if (ResolveFrameSite(site) != null)
		ResolveFrameSiteTarget(site).StartOleInplaceMode();
}

[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
internal static unsafe bool IsOleInplaceMode(HwordAppModule.HwordFrameSiteProxy* self)
{
	var site = (NativeCoreStruct*)((byte*)self + 4);
	if (ResolveFrameSite(site) != null)
		return ResolveFrameSiteTarget(site).IsOleInplaceMode();
	return false;
}

internal static unsafe void EndOleInplaceMode(HwordAppModule.HwordFrameSiteProxy* self)
{
	var site = (NativeCoreStruct*)((byte*)self + 4);
	if (ResolveFrameSite(site) != null)
		ResolveFrameSiteTarget(site).EndOleInplaceMode();
}

[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
internal static unsafe bool IsOleServerMode(HwordAppModule.HwordFrameSiteProxy* self)
{
	var site = (NativeCoreStruct*)((byte*)self + 4);
	if (ResolveFrameSite(site) != null)
		return ResolveFrameSiteTarget(site).IsOleServerMode();
	return false;
}

internal static unsafe void SetMainView(HwordAppModule.HwordFrameSiteProxy* self)
{
	var site = (NativeCoreStruct*)((byte*)self + 4);
	if (ResolveFrameSite(site) != null)
		ResolveFrameSiteTarget(site).SetMainView();
}

internal static unsafe void ShowFrame(HwordAppModule.HwordFrameSiteProxy* self, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool isShow)
{
	var site = (NativeCoreStruct*)((byte*)self + 4);
	if (ResolveFrameSite(site) != null)
		ResolveFrameSiteTarget(site).ShowFrame(isShow);
}

internal static unsafe void ToggleToolArea(HwordAppModule.HwordFrameSiteProxy* self)
{
	var site = (NativeCoreStruct*)((byte*)self + 4);
	if (ResolveFrameSite(site) != null)
		ResolveFrameSiteTarget(site).ToggleToolArea();
}

internal static unsafe void OnCoreEvent(HwordAppModule.HwordFrameSiteProxy* self, int coreEvent)
{
	var site = (NativeCoreStruct*)((byte*)self + 4);
	if (ResolveFrameSite(site) != null)
		ResolveFrameSiteTarget(site).OnCoreEvent(coreEvent);
}

internal static unsafe void ShowTrackChangeWS(HwordAppModule.HwordFrameSiteProxy* self)
{
	var site = (NativeCoreStruct*)((byte*)self + 4);
	if (ResolveFrameSite(site) != null)
		ResolveFrameSiteTarget(site).ShowTrackChangeWS();
}

/// <summary>
/// This check uses ResolveFrameSiteTarget rather than ResolveFrameSite. Null or empty text is
/// passed as string.Empty, so the site never receives null.
/// </summary>
internal static unsafe void ReportProgressStatus(HwordAppModule.HwordFrameSiteProxy* self, int value, ushort* text)
{
	var site = (NativeCoreStruct*)((byte*)self + 4);
	if (ResolveFrameSiteTarget(site) != null)
	{
		if ((text != (ushort*)0) && (text[0] != (ushort)0))
			ResolveFrameSiteTarget(site).ProgressStatus(value, TalretecBaseModule.MarshalUtil.ToNetString(text));
		else
			ResolveFrameSiteTarget(site).ProgressStatus(value, string.Empty);
	}
}

/// <summary>
/// The message is converted before the site check, as in the app-site agent calls.
/// </summary>
internal static unsafe void BeginFrameAgent(HwordAppModule.HwordFrameSiteProxy* self, ushort* message)
{
	var text = TalretecBaseModule.MarshalUtil.ToNetString(message);
	var site = (NativeCoreStruct*)((byte*)self + 4);
	if (ResolveFrameSite(site) != null)
		ResolveFrameSiteTarget(site).BeginAgent(text);
}

internal static unsafe void EndFrameAgent(HwordAppModule.HwordFrameSiteProxy* self, ushort* message)
{
	var text = TalretecBaseModule.MarshalUtil.ToNetString(message);
	var site = (NativeCoreStruct*)((byte*)self + 4);
	if (ResolveFrameSite(site) != null)
		ResolveFrameSiteTarget(site).EndAgent(text);
}

/// <summary>
/// The path is converted first; without a site the result is false.
/// </summary>
[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
internal static unsafe bool OpenFile(HwordAppModule.HwordFrameSiteProxy* self, ushort* filePath)
{
	var path = TalretecBaseModule.MarshalUtil.ToNetString(filePath);
	var site = (NativeCoreStruct*)((byte*)self + 4);
	if (ResolveFrameSite(site) != null)
		return ResolveFrameSiteTarget(site).OpenFile(path);
	return false;
}
}
