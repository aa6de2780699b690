/*
 * Registers one uid, eSaveGameContext = 1. Requesting it from CreateContext throws an Exception
 * instead of returning a context, and any other uid yields null.
 */
using System;
using UnityEngine;
using GFContextLib;
using GFAsyncLib;

namespace Game
{
	public class SaveGameContextMgr : GFContextMgr
	{
		public enum ContextUid : uint
		{
			eSaveGameContext = (uint)0x0001,
		}

		public SaveGameContextMgr( GFAsyncTaskMgr asyncTaskMgr ) : base( asyncTaskMgr )
		{
			RegisterContextUid( (uint)ContextUid.eSaveGameContext, false );
		}

		protected override GFContext CreateContext( uint aContextUid )
		{
			switch( ( ContextUid )aContextUid )
			{
				case ContextUid.eSaveGameContext:
					throw new Exception("Not implemented");

			}

			return null;
		}
	}
}
