using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace QuavoLix.Classes
{
	#region Custom Collection Classes

	/// <summary>
	/// One mail recipient; RecipientType is To unless a constructor sets it.
	/// </summary>
	public class Recipient
	{
		public string Address = null;
		public string DisplayName = null;
		public MapiMailMessage.RecipientType RecipientType = MapiMailMessage.RecipientType.To;

		public Recipient( string address )
		{
			Address = address;
		}

		public Recipient( string address, string displayName )
		{
			Address = address;
			DisplayName = displayName;
		}

		public Recipient( string address, MapiMailMessage.RecipientType recipientType )
		{
			Address = address;
			RecipientType = recipientType;
		}

		public Recipient( string address, string displayName, MapiMailMessage.RecipientType recipientType )
		{
			Address = address;
			DisplayName = displayName;
			RecipientType = recipientType;
		}

		internal MapiMailMessage.MAPIHelperInterop.MapiRecipDesc GetInteropRepresentation()
		{
			MapiMailMessage.MAPIHelperInterop.MapiRecipDesc interop = new MapiMailMessage.MAPIHelperInterop.MapiRecipDesc();
			if ( this.DisplayName == null )
			{
				// No display name supplied, so let MAPI look it up
				interop.Name = this.Address;
			}
			else
			{
				// Display name supplied, so NEED to supply address as previous
				//  entry MIGHT have been someone else with same display name
				interop.Name = this.DisplayName;
				interop.Address = this.Address;
			}
			// The enum's numeric value is handed to MAPI unchanged as the recipient class.
			interop.RecipientClass = ( int ) this.RecipientType;
			return interop;
		}


	}

	public class RecipientCollection : System.Collections.CollectionBase
	{

		public void Add( Recipient value )
		{
			this.List.Add( value );
		}

		public void Add( string address )
		{
			this.Add( new Recipient( address ) );
		}

		public void Add( string address, string displayName )
		{
			this.Add( new Recipient( address, displayName ) );
		}

		public void Add( string address, MapiMailMessage.RecipientType recipientType )
		{
			this.Add( new Recipient( address, recipientType ) );
		}

		public void Add( string address, string displayName, MapiMailMessage.RecipientType recipientType )
		{
			this.Add( new Recipient( address, displayName, recipientType ) );
		}

		public Recipient this[int index]
		{
			get
			{
				return ( Recipient ) List[index];
			}
		}

		internal InteropRecipientCollection GetInteropRepresentation()
		{
			return new InteropRecipientCollection( this );
		}

		/// <summary>
		/// Owns one unmanaged block of Count MapiRecipDesc entries stored back to back. Being a
		/// struct, copies share the handle, so only one copy may be disposed.
		/// </summary>
		internal struct InteropRecipientCollection : IDisposable
		{
			private IntPtr _handle;
			private int _count;

			public InteropRecipientCollection( RecipientCollection outer )
			{
				_count = outer.Count;
				// With no recipients nothing is allocated, Handle is IntPtr.Zero and Dispose does
				// nothing.
				if ( _count == 0 )
					_handle = IntPtr.Zero;
				else
				{
					// Allocate the collective memory
					int increment = Marshal.SizeOf( typeof( MapiMailMessage.MAPIHelperInterop.MapiRecipDesc ) );
					// Block size is count times struct size, e.g. 3 recipients take 3 × increment
					// bytes.
					this._handle = Marshal.AllocHGlobal( _count * increment );

					// Store each sub-structure, aggregating the disposable sub-items
					IntPtr ptr = this._handle;
					MapiMailMessage.MAPIHelperInterop.MapiRecipDesc interop;
					foreach ( Recipient mailAddress in outer )
					{
						// The outer is an (managed) structure that points to an (unmanaged) 
						//  copy of the recipients, so to affect changes we (unfortunately) MUST copy
						//  from managed memory to unmanaged memory, which means reallocating the 
						//  entire memory block to contain both.
						interop = mailAddress.GetInteropRepresentation();
						// fDeleteOld is false because the block is freshly allocated and holds
						// nothing to free yet.
						Marshal.StructureToPtr( interop, ptr, false );
						ptr = IntPtr.Add( ptr, increment );
					}

				}
			}

			public IntPtr Handle
			{
				get
				{
					return _handle;
				}
			}

			public void Dispose()
			{
				if ( _handle != IntPtr.Zero )
				{
					// Destroy each structure
					Type t = typeof( MapiMailMessage.MAPIHelperInterop.MapiRecipDesc );
					int increment = Marshal.SizeOf( t );
					IntPtr ptr = _handle;
					for ( int i = 0; i < _count; i++ )
					{
						// Frees the strings StructureToPtr allocated for each entry before the
						// block itself is released.
						Marshal.DestroyStructure( ptr, t );
						ptr = IntPtr.Add( ptr, increment );
					}

					// De-Allocate the collective memory
					Marshal.FreeHGlobal( _handle );

					// There is NO finalizer, it will always be called by outer

					_handle = IntPtr.Zero;
					// The reset makes a second Dispose on this same instance a no-op.
					_count = 0;
				}
			}
		}
	}

	#endregion

	/// <summary>
	/// Simple MAPI mail message: subject, body, recipients and attached files, shown by the mail
	/// program through MAPISendMail.
	/// </summary>
	public class MapiMailMessage
	{
		public string Subject;
		public string Body;
		public readonly RecipientCollection Recipients = new RecipientCollection();
		public readonly List<string> Files = new List<string>();

		public MapiMailMessage( string subject, string body )
		{
			Subject = subject;
			Body = body;
		}

		/// <summary>
		/// Hands the message to the mail program, which shows it to be completed and sent;
		/// returns MAPI's result (0 for success).
		/// </summary>
		public int ShowDialog()
		{
			MAPIHelperInterop.MapiMessage message = new MAPIHelperInterop.MapiMessage();
			message.Subject = Subject;
			message.NoteText = Body;
			int fileSize = Marshal.SizeOf( typeof( MAPIHelperInterop.MapiFileDesc ) );
			IntPtr files = Files.Count == 0 ? IntPtr.Zero : Marshal.AllocHGlobal( Files.Count * fileSize );
			using ( RecipientCollection.InteropRecipientCollection recipients = Recipients.GetInteropRepresentation() )
			{
				try
				{
					message.RecipientCount = Recipients.Count;
					message.Recipients = recipients.Handle;
					for ( int i = 0; i < Files.Count; i++ )
					{
						MAPIHelperInterop.MapiFileDesc file = new MAPIHelperInterop.MapiFileDesc();
						file.Position = -1;
						file.Path = Files[i];
						Marshal.StructureToPtr( file, IntPtr.Add( files, i * fileSize ), false );
					}
					message.FileCount = Files.Count;
					message.Files = files;
					return MAPIHelperInterop.MAPISendMail( IntPtr.Zero, IntPtr.Zero, message, MAPIHelperInterop.MAPI_DIALOG | MAPIHelperInterop.MAPI_LOGON_UI, 0 );
				}
				finally
				{
					for ( int i = 0; i < Files.Count; i++ )
						Marshal.DestroyStructure( IntPtr.Add( files, i * fileSize ), typeof( MAPIHelperInterop.MapiFileDesc ) );
					if ( files != IntPtr.Zero )
						Marshal.FreeHGlobal( files );
				}
			}
		}

		/// <summary>
		/// MAPI recipient classes (MAPI_TO, MAPI_CC, MAPI_BCC).
		/// </summary>
		public enum RecipientType : int
		{
			To = 1,
			CC = 2,
			BCC = 3
		}

		internal class MAPIHelperInterop
		{
			internal const int MAPI_LOGON_UI = 0x1;
			internal const int MAPI_DIALOG = 0x8;

			[DllImport( "MAPI32.DLL", CharSet = CharSet.Ansi )]
			internal static extern int MAPISendMail( IntPtr session, IntPtr uiParam, MapiMessage message, int flags, int reserved );

			/// <summary>
			/// MapiMessage as Simple MAPI declares it (ANSI strings).
			/// </summary>
			[StructLayout( LayoutKind.Sequential, CharSet = CharSet.Ansi )]
			internal class MapiMessage
			{
				public int Reserved;
				public string Subject;
				public string NoteText;
				public string MessageType;
				public string DateReceived;
				public string ConversationID;
				public int Flags;
				public IntPtr Originator;
				public int RecipientCount;
				public IntPtr Recipients;
				public int FileCount;
				public IntPtr Files;
			}

			/// <summary>
			/// MapiFileDesc: the attachment's path; Position -1 leaves its place to the mail program.
			/// </summary>
			[StructLayout( LayoutKind.Sequential, CharSet = CharSet.Ansi )]
			internal struct MapiFileDesc
			{
				public int Reserved;
				public int Flags;
				public int Position;
				public string Path;
				public string Name;
				public IntPtr Type;
			}

			/// <summary>
			/// MapiRecipDesc as Simple MAPI declares it (ANSI strings).
			/// </summary>
			[StructLayout( LayoutKind.Sequential, CharSet = CharSet.Ansi )]
			internal struct MapiRecipDesc
			{
				public int Reserved;
				public int RecipientClass;
				public string Name;
				public string Address;
				public int eIDSize;
				public IntPtr EntryID;
			}
		}
	}
}
