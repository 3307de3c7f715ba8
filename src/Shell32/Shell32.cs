/*
 * Declares the part of the Windows Shell COM API needed to walk a folder and resolve shortcuts.
 * Shell.NameSpace opens a folder, and Folder.Items or ParseName gives its entries.
 * FolderItem.IsLink tells whether an entry is a shortcut, and GetLink returns an object to cast to
 * ShellLinkObject for the target path. All of these are embedded interop types matched by GUID and
 * DispId.
 */
using System;
using System.Collections;
using System.CodeDom.Compiler;
using System.ComponentModel.Design;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Security.Permissions;
using System.Windows.Forms;
using Microsoft.Win32;
using Shell32;

namespace Shell32
{
    /// <summary>
    /// DefaultMember makes Title the default property, as Name is for FolderItem.
    /// </summary>
    [ComImport]
	[DefaultMember("Title")]
	[TypeIdentifier]
	[Guid("BBCBDE60-C3FF-11CE-8350-444553540000")]
	public interface Folder
	{
		[DispId(0)]
		string Title
		{
			[DispId(0)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}

		[DispId(1610743812)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[return: MarshalAs(UnmanagedType.Interface)]
		FolderItems Items();
		/// <summary>
		/// Looks up one entry of this folder by its name, without walking Items.
		/// </summary>
		[DispId(1610743813)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[return: MarshalAs(UnmanagedType.Interface)]
		FolderItem ParseName([In][MarshalAs(UnmanagedType.BStr)] string bName);
	}

	[ComImport]
	[DefaultMember("Name")]
	[Guid("FAC32C80-CBE4-11CE-8350-444553540000")]
	[TypeIdentifier]
	public interface FolderItem
	{
		[DispId(0)]
		string Name
		{
			[DispId(0)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[DispId(0)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}

		/// <summary>
		/// Typed as object and marshalled as IDispatch; callers cast it to ShellLinkObject, which
		/// only makes sense when IsLink is true.
		/// </summary>
		[DispId(1610743813)]
		object GetLink
		{
			[DispId(1610743813)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[return: MarshalAs(UnmanagedType.IDispatch)]
			get;
		}

		[DispId(1610743815)]
		bool IsLink
		{
			[DispId(1610743815)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			get;
		}
	}

	[ComImport]
	[TypeIdentifier]
	[Guid("744129E0-CBE5-11CE-8350-444553540000")]
	public interface FolderItems : IEnumerable
	{
		/// <summary>
		/// The index is optional and marshalled as a VARIANT, which is why it is passed as object.
		/// </summary>
		[DispId(1610743811)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[return: MarshalAs(UnmanagedType.Interface)]
		FolderItem Item([In][Optional][MarshalAs(UnmanagedType.Struct)] object index);
	}

	/// <summary>
	/// The Shell itself (Shell.Application); NameSpace opens a folder by its path.
	/// </summary>
	[ComImport]
	[TypeIdentifier]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[Guid("D8F015C0-C278-11CE-A49E-444553540000")]
	public interface Shell
	{
		/// <summary>
		/// vDir is a VARIANT, so a path string is passed as object.
		/// </summary>
		[DispId(1610743810)]
		[return: MarshalAs(UnmanagedType.Interface)]
		Folder NameSpace([In][MarshalAs(UnmanagedType.Struct)] object vDir);
	}

	/// <summary>
	/// What FolderItem.GetLink gives for a shortcut; Path is the shortcut's target.
	/// </summary>
	[ComImport]
	[TypeIdentifier]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[Guid("88A05C00-F000-11CE-8350-444553540000")]
	public interface ShellLinkObject
	{
		[DispId(1610743808)]
		string Path
		{
			[DispId(1610743808)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}
	}
}
