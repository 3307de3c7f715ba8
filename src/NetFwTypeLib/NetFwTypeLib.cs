/*
 * Declares the part of the Windows Firewall COM API this program calls: the policy's rule
 * collection; a rule's name, description, program path, direction, interface types, enabled state
 * and action; and adding, removing and enumerating rules. TypeIdentifier marks these as embedded
 * interop types, so no separate interop assembly is needed. Calls go through IDispatch by the
 * DispId on each member, which must match the firewall's type library; a wrong id fails only at
 * run time.
 */
using System;
using System.Collections;
using System.CodeDom.Compiler;
using System.ComponentModel.Design;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Security.Permissions;
using System.Windows.Forms;
using Microsoft.Win32;

namespace NetFwTypeLib
{
    [ComImport]
	[TypeIdentifier]
	[Guid("98325047-C671-4174-8D81-DEFCD3F03186")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface INetFwPolicy2
	{
		/// <summary>
		/// Rules is the only member declared, so a policy object here gives access to nothing but
		/// its rule collection.
		/// </summary>
		[DispId(7)]
		INetFwRules Rules
		{
			[return: MarshalAs(UnmanagedType.Interface)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(7)]
			get;
		}


	}

	[ComImport]
	[Guid("AF230D27-BABA-4E42-ACED-F524F22CFCE2")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[TypeIdentifier]
	public interface INetFwRule
	{
		[DispId(1)]
		string Name
		{
			[return: MarshalAs(UnmanagedType.BStr)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(1)]
			get;
			[DispId(1)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}

		[DispId(2)]
		string Description
		{
			[return: MarshalAs(UnmanagedType.BStr)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(2)]
			get;
			[DispId(2)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}

		/// <summary>
		/// Full path of the program the rule applies to.
		/// </summary>
		[DispId(3)]
		string ApplicationName
		{
			[return: MarshalAs(UnmanagedType.BStr)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(3)]
			get;
			[DispId(3)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}

		/// <summary>
		/// Uses NET_FW_RULE_DIRECTION_ below, where inbound is 1 and outbound is 2.
		/// </summary>
		[DispId(11)]
		NET_FW_RULE_DIRECTION_ Direction
		{
			[DispId(11)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			get;
			[DispId(11)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[param: In]
			set;
		}

		/// <summary>
		/// A string rather than an enum, marshalled as BStr like the other text properties.
		/// </summary>
		[DispId(13)]
		string InterfaceTypes
		{
			[return: MarshalAs(UnmanagedType.BStr)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(13)]
			get;
			[DispId(13)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}

		[DispId(14)]
		bool Enabled
		{
			[DispId(14)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			get;
			[DispId(14)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[param: In]
			set;
		}

		/// <summary>
		/// Uses NET_FW_ACTION_ below, where block is 0 and allow is 1.
		/// </summary>
		[DispId(18)]
		NET_FW_ACTION_ Action
		{
			[DispId(18)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			get;
			[DispId(18)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[param: In]
			set;
		}
	}

	[ComImport]
	[Guid("9C4C6277-5027-441E-AFAE-CA1F542DA009")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[TypeIdentifier]
	public interface INetFwRules : IEnumerable
	{
		/// <summary>
		/// Adds a rule object that the caller has already filled in.
		/// </summary>
		[DispId(2)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void Add([In][MarshalAs(UnmanagedType.Interface)] INetFwRule rule);

		/// <summary>
		/// Removes by rule name, so a rule meant for later removal needs a name that can be found
		/// again.
		/// </summary>
		[DispId(3)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void Remove([In][MarshalAs(UnmanagedType.BStr)] string Name);

		/// <summary>
		/// -4 is the standard id for a COM collection's enumerator; the custom marshaler turns the
		/// returned IEnumVARIANT into an IEnumerator, so foreach works over the rules.
		/// </summary>
		[DispId(-4)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		new IEnumerator GetEnumerator();
	}

	[TypeIdentifier("58fbcf7c-e7a9-467c-80b3-fc65e8fcca08", "NetFwTypeLib.NET_FW_ACTION_")]
	public enum NET_FW_ACTION_
	{
		/// <summary>
		/// Implicit values: BLOCK is 0, ALLOW is 1 and MAX is 2; the order must match the COM
		/// definition.
		/// </summary>
		NET_FW_ACTION_BLOCK,
		NET_FW_ACTION_ALLOW,
		NET_FW_ACTION_MAX
	}

	[TypeIdentifier("58fbcf7c-e7a9-467c-80b3-fc65e8fcca08", "NetFwTypeLib.NET_FW_RULE_DIRECTION_")]
	public enum NET_FW_RULE_DIRECTION_
	{
		/// <summary>
		/// IN is set to 1, so OUT follows as 2 and MAX as 3.
		/// </summary>
		NET_FW_RULE_DIR_IN = 1,
		NET_FW_RULE_DIR_OUT,
		NET_FW_RULE_DIR_MAX
	}

}
