using System;
using System.Diagnostics;
using System.Reflection;
using Common;
using LuaInterface;

namespace LORBELIX
{
	/**
	 * -----------------------------------------
	 * You can add your own custom methods here.
	 * -----------------------------------------
	 */
	public class Script
	{
		#region Public Methods and Properties

		/// <summary>
		/// This method retrieves all the methods of the Script class
		/// that have been declared as public, and informs the 
		/// ScriptManager that these methods are exposed to
		/// the interpretor.
		/// </summary>
		public void Register()
		{
			// DeclaredOnly keeps inherited public methods such as ToString out of the script
			// namespace.
			MethodInfo[] methods = GetType().GetMethods(
				BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly
				);
			foreach ( MethodInfo method in methods )
			{
				ScriptManager.RegisterFunction( method, this, null );
			}
		}

		/// <summary>
		/// Logs a message to the output of the scripting instance.
		/// </summary>
		/// <param name="message">The message to log.</param>
		public void Log( string message )
		{
			ScriptManager.Log( message );
		}

		/// <summary>
		/// This method generates a callstack header in the log String.
		/// 
		/// For debugging.
		/// </summary>
		public void LogStack( params object[] parameterList )
		{
			// stack frame for the parent
			StackFrame stackFrame = new StackFrame( 1 );
			MethodBase methodBase = stackFrame.GetMethod();

			string message = string.Format( "[Line {0}] {1}(", ScriptManager.CurrentLine, methodBase.Name );
			ParameterInfo[] parameterInfo = methodBase.GetParameters();
			// Values are paired with names only when the counts match; otherwise just "Name()" is
			// logged.
			if ( parameterList.Length == parameterInfo.Length )
			{
				// Uses reflection to print the variable names of the calling
				// method in the format arg1=val1, arg2=val2
				for ( int paramIndex = 0; paramIndex < parameterInfo.Length; paramIndex++ )
				{
					if ( paramIndex > 0 )
						message += ", ";

					message += parameterInfo[paramIndex].Name + "=" + parameterList[paramIndex];
				}
			}
			message += ")";
			Log( message );
		}

		#endregion
	}
}
