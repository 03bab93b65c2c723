using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Common;
using LuaInterface;

namespace LORBELIX
{
	#region Script Manager

	/// <summary>
	///     Main logic of everything script based for this application.  This class
	///     represents an extension to the application allowing custom scripting,
	///     and much more control over the exact process with regards to scanning,
	///     combining, and exporting tasks.
	/// </summary>
	[Obfuscation(ApplyToMembers = true, Exclude = true, StripAfterObfuscation = true)]
	internal class ScriptManager
	{
		#region Private Fields

		/// <summary>
		/// NamedMethodInfo provides the ability to take MethodInfo (information about
		/// the method and its fields / usage).  By pairing the info with a custom name,
		/// this allows aliasing to be available on a per-method basis.
		/// </summary>
		private class NamedMethodInfo
		{
			public readonly string Name;
			public readonly MethodInfo Info;

			public NamedMethodInfo( string name, MethodInfo info )
			{
				this.Name = name;
				this.Info = info;
			}
		}

		private static Lua _lua = null;
		private static List<NamedMethodInfo> _methodList = new List<NamedMethodInfo>();

		#endregion

		#region Public Methods and Properties

		public delegate void ScriptLogHandler( string logMessage );
		private static volatile ScriptLogHandler _logHandler = null;
		private static int _currentLine = 0;
		private static bool _usingScript = false;

		private static volatile Stack<Report.Quiet> quietStack = new Stack<Report.Quiet>();
		public static void PushQuiet ()
		{
			quietStack.Push( new Report.Quiet() );
		}


		public static void PopQuiet ()
		{
			// Popping an empty stack throws; that is swallowed, so extra pops do nothing.
			try
			{
				Report.Quiet stackPop = quietStack.Pop();
				if ( stackPop != null )
					stackPop.Dispose();
			}
			catch { }
		}
		

		public static int QuietStackSize ()
		{
			return quietStack.Count();
		}

		public static int CurrentLine
		{
			get
			{
				return _currentLine;
			}
		}

		public static bool InScriptFunction
		{
			get
			{
				return _usingScript;
			}
		}

		public static void Init()
		{
			_lua = new Lua();
			_lua.DebugHook += DebugHook;
			// A mask of all events with count 0 raises the hook on every call, return and line,
			// which is what keeps CurrentLine and InScriptFunction current.
			_lua.SetDebugHook( EventMasks.LUA_MASKALL, 0 );

			EngineHandler.EngineInit += EngineInit;
			ApplicationTracker.OnLog += ApplicationTracker_OnLog;
			Tracker.OnEnterEvent += ScriptTracker_OnEnterEvent;
		}



		public static List<string> GetMethodNames()
		{
			List<string> methodNames = new List<string>();
			foreach ( var methodInfo in _methodList )
			{
				methodNames.Add( methodInfo.Name );
			}
			return methodNames;
		}



		// called when the application tracker logs an event 
		private static void ApplicationTracker_OnLog( object sender, Report.ReportArgs e )
		{
			// if we are running lua code pass it through as well.
			if ( InScriptFunction )
				Log( string.Format( "[Line {0}] {1}", CurrentLine, e.Message ) );
		}

		// called when ANY method is entered
		private static void ScriptTracker_OnEnterEvent ( object sender, Tracker.TrackerEnterArgs e )
		{
			if ( InScriptFunction && IsRegistered( e.Method.Name ) )
				Log( string.Format( "[Line {0}] {1}", CurrentLine, e.Message ) );
		}

		private static void EngineInit( object sender, EventArgs e )
		{
			// if there a startup script, run it now!
			// this setting is set in the settings file.
			if ( string.IsNullOrWhiteSpace( Properties.Settings.Default.Scripting_File_Startup ) )
				return;
			RunScriptFile( Properties.Settings.Default.Scripting_File_Startup );
		}



		internal static LuaFunction GetFunction( string funcName )
		{
			return _lua.GetFunction( funcName );
		}



		public static bool IsRegistered( string methodName )
		{
			return GetMethodInfo( methodName ) != null;
		}

		private static NamedMethodInfo GetMethodInfo( string methodName )
		{
			lock ( _methodList )
			{
				foreach ( NamedMethodInfo methodInfo in _methodList )
				{
					// Names are compared after lowercasing both sides, so "RunScript" and
					// "runscript" find the same entry.
					if ( methodInfo.Name.ToLower() == methodName.ToLower() )
						return methodInfo;
				}
			}
			return null;
		}



		/// <summary>
		/// Runs the lua script associated with the file given.
		/// </summary>
		/// <param name="fileName">The full path to a file containing scripting code.</param>
		/// <returns>True on success.</returns>
		public static bool RunScriptFile( string fileName )
		{
			using ( new Tracker( fileName ) )
			{
				try
				{
					string message = string.Format( "Running script file: \"{0}\"", fileName );
					Log( string.Empty.PadLeft( message.Length, '-' ) );
					Log( message );
					Log( "" );

					_lua.DoFile( fileName );

					Log( "" );
					Log( "[Done]" );
				}
				catch ( Exception e )
				{
					// Inside a script function the tracker log handler has already echoed the
					// message with its line number, so it is logged here only when no script code
					// is running.
					if ( !InScriptFunction )
						Log( string.Format( Common.Resources.Errors.Exception, e.Message ) );

					// The error is raised inside a quiet scope, so the message already logged
					// above is not shown a second time by the report system.
					using ( new Report.Quiet() )
					{
						return Report.Error( Common.Resources.Errors.Exception, e.Message );
					}
				}
			}
			return Report.Success();
		}



		/// <summary>
		/// Runs the lua script in the specified string. We have already set up some 
		/// utility methods to use for writing scripts.  Please see the Wiki for a 
		/// more detailed description of these methods, descriptions, and usage.
		/// </summary>
		/// <param name="script"></param>
		public static bool RunScript( string script )
		{
			using ( new Tracker( script ) )
			{
				// Make sure we have some text.
				if ( string.IsNullOrWhiteSpace( script ) )
					return false;

				// Utilize a syntactic shortcut for the help dialog as well (since we cannot call
				// these methods from a script anyways)
				if ( script.StartsWith( "help" ) )
				{
					string[] parts = script.Split( new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries );
					if ( parts.Length > 1 )
					{
						DisplayMethodHelp( parts[1] );
						return Report.Success();
					}

					DisplayHelp( null );
					return Report.Success();
				}

				if ( script.StartsWith( "dumphelp" ) )
				{
					DisplayWikiHelpDump();
					return Report.Success();
				}

				try
				{
					string message = string.Format( "Running script: \"{0}\"", script );
					Log( string.Empty.PadLeft( message.Length, '-' ) );
					Log( message );
					Log( "" );

					// Please note that it is specifically reasonable to use UTF-8 encoding for script
					// files! It should support as much as is necessary (even though we may not be able
					// to display it).
					string luaScript = script.ToUtf8();
					_lua.DoString( luaScript );

					Log( "" );
					Log( "[Done]" );
				}
				catch ( Exception e )
				{

					if ( !InScriptFunction )
						Log( string.Format( Common.Resources.Errors.Exception, e.Message ) );

					using ( new Report.Quiet() )
					{
						return Common.Report.Error( Common.Resources.Errors.Exception, e.Message );
					}
				}
			}
			return Common.Report.Success();
		}



		/// <summary>
		/// Registers a method to be available to lua.
		/// </summary>
		/// <param name="method">
		/// The method to make available to lua.  This method will be aliased to the same
		/// name as it is declared with.  If the same method is registered twice, nothing
		/// will happen.
		/// </param>
		/// <param name="target">
		/// The target is this, in the instance case, and null in the static case.
		/// </param>
		/// <param name="customMethodName"></param>
		public static void RegisterFunction( MethodInfo method, object target, string customMethodName )
		{
			string name = customMethodName;
			if ( string.IsNullOrWhiteSpace( name ) )
				name = method.Name;

			// If this is already registered, have no effect
			if ( IsRegistered( name ) )
				return;

			lock ( _methodList )
				_methodList.Add( new NamedMethodInfo( name, method ) );

			// Register camelCapSensitive name
			_lua.RegisterFunction( name, target, method );

			// Register lowercase name for case-insensitive support
			_lua.RegisterFunction( name.ToLower(), target, method );
		}



		public static void DisplayMethodHelp( string methodName )
		{
			StringBuilder help = new StringBuilder();

			NamedMethodInfo method = GetMethodInfo( methodName );
			if ( method == null )
			{
				// the given method doesn't seem to exist...
				DisplayHelp( methodName );
				return;
			}

			DescriptionAttribute[] descAttrib = method.Info.GetCustomAttributes( typeof( DescriptionAttribute ), true ) as DescriptionAttribute[];
			ReturnsAttribute[] returnAttrib = method.Info.GetCustomAttributes( typeof( ReturnsAttribute ), true ) as ReturnsAttribute[];
			ParameterAttribute[] paramAttrib = method.Info.GetCustomAttributes( typeof( ParameterAttribute ), true ) as ParameterAttribute[];

			help.AppendLine( "".PadRight( 50, '-' ) );
			help.AppendLine( BuildMethodDescription( method ) );
			if ( descAttrib.Length > 0 )
			{
				help.AppendLine( "" );
				help.AppendLine( descAttrib[0].ToString() );
			}

			if ( returnAttrib.Length > 0 )
			{
				help.AppendLine( "" );
				help.AppendLine( "Returns:" );
				help.AppendLine( returnAttrib[0].ToString() );
			}

			if ( paramAttrib.Length > 0 )
			{
				ParameterInfo[] methodParams = method.Info.GetParameters();

				StringBuilder exampleString = new StringBuilder();
				exampleString.AppendFormat( "Example: {0}(", method.Name );
				int methodParamCount = 0;
				int paramAttribParamCount = 0;

				help.AppendLine();
				help.AppendLine( "Parameters:" );

				Dictionary<string, ParameterAttribute> paramDict = new Dictionary<string, ParameterAttribute>();
				foreach ( ParameterInfo param in methodParams )
				{
					// Add throws on a repeated parameter name; reflection gives unique names, so
					// this holds for any real method.
					paramDict.Add( param.Name, null );
					if ( !param.IsOut )
						++methodParamCount;
				}
				foreach ( ParameterAttribute attrib in paramAttrib )
				{
					if ( paramDict.ContainsKey( attrib.Name ) )
						paramDict[attrib.Name] = attrib;
				}

				foreach ( ParameterAttribute attrib in paramDict.Values )
				{
					if ( attrib != null )
					{
						help.AppendLine( attrib.ToString() );
						if ( !string.IsNullOrEmpty( attrib.Example ) )
						{
							if ( paramAttribParamCount > 0 )
								exampleString.Append( ", " );
							exampleString.Append( attrib.Example );
							++paramAttribParamCount;
						}
					}
				}

				exampleString.Append( ")" );
				help.AppendLine();
				// The example call is shown only when every non-out parameter has an attribute
				// with an Example; for instance, with 3 inputs and only 2 examples, it is left
				// out.
				if ( paramAttribParamCount == methodParamCount )
				{
					help.AppendLine( exampleString.ToString() );
				}
			}

			help.AppendLine( "".PadRight( 50, '-' ) );
			help.AppendLine( "" );
			Log( help.ToString() );
		}



		private static string GetFilteredTypeName( Type t )
		{
			char[] tickOrAmpChars = { '`', '&' };
			int tickOrAmpPos = t.Name.IndexOfAny( tickOrAmpChars );
			// Cuts the generic arity suffix and the by-ref marker, for example "List`1" becomes
			// "List" and "Int32&" becomes "Int32".
			return tickOrAmpPos >= 0 ? t.Name.Remove( tickOrAmpPos ) : t.Name;
		}



		private static string BuildMethodDescription( NamedMethodInfo method )
		{
			string buildDescription = string.Empty;
			ParameterInfo[] parameters = method.Info.GetParameters();

			buildDescription += GetFilteredTypeName( method.Info.ReturnType );

			for ( int i = 0; i < parameters.Length; i++ )
			{
				// Out and by-ref parameters are listed after the return type, as extra results,
				// ahead of the method name.
				if ( parameters[i].IsOut || parameters[i].ParameterType.IsByRef )
				{
					buildDescription += ", ";
					buildDescription += GetFilteredTypeName( parameters[i].ParameterType );
				}
			}

			buildDescription += " " + method.Name + "(";
			for ( int i = 0, paramCount = 0; i < parameters.Length; i++ )
			{
				// Out parameters are left out of the argument list because scripts do not pass
				// them in.
				if ( parameters[i].IsOut )
					continue;
				if ( paramCount > 0 )
					buildDescription += ", ";
				buildDescription += GetFilteredTypeName( parameters[i].ParameterType ) + " ";
				buildDescription += parameters[i].Name;
				++paramCount;
			}
			buildDescription += ")";

			return buildDescription;
		}



		public static void DisplayHelp( string prefix )
		{
			using ( new Common.Tracker() )
			{
				StringBuilder help = new StringBuilder();
				help.AppendLine( "".PadRight( 50, '-' ) );
				try
				{
					SortedDictionary<string, string> helpMap = new SortedDictionary<string, string>();
					foreach ( var methodInfo in _methodList )
					{
						// Prefix matching ignores case; a prefix that matches nothing leads to the
						// "not a valid function name" message.
						if ( string.IsNullOrWhiteSpace( prefix ) || methodInfo.Name.StartsWith( prefix, StringComparison.OrdinalIgnoreCase ) )
							helpMap.Add( methodInfo.Name, BuildMethodDescription( methodInfo ) );
					}

					if ( helpMap.Count == 0 && !string.IsNullOrWhiteSpace( prefix ) )
					{
						help.AppendLine( string.Format( "\"{0}\" is not a valid function name.", prefix ) );
						help.AppendLine( "".PadRight( 50, '-' ) );
					}
					else
					{
						help.AppendLine( "[Help]" );
						help.AppendLine( "".PadRight( 50, '-' ) );
						help.AppendLine( "Available Functions:" );
						help.AppendLine();
						foreach ( var desc in helpMap.Values )
						{
							help.AppendLine( desc );
						}
						help.AppendLine( "".PadRight( 50, '-' ) );
						help.AppendLine( "Type help <function name> for more" );
						help.AppendLine( "information about a specific function." );
						help.AppendLine( "".PadRight( 50, '-' ) );
					}
				}
				catch { }
				Log( help.ToString() );
			}
		}



		private static string BuildWikiMethodDump( string methodName )
		{
			NamedMethodInfo info = GetMethodInfo( methodName );
			if ( info == null )
				return string.Empty;

			StringBuilder methodDump = new StringBuilder();
			methodDump.Append( "==== " );
			ParameterInfo[] parameters = info.Info.GetParameters();
			methodDump.Append( info.Name + "(" );
			for ( int i = 0, paramCount = 0; i < parameters.Length; i++ )
			{
				if ( parameters[i].IsOut )
					continue;
				if ( paramCount > 0 )
					methodDump.Append( ", " );
				methodDump.Append( parameters[i].Name );
				++paramCount;
			}
			methodDump.Append( ") ====" );
			methodDump.AppendLine();

			DescriptionAttribute[] descAttrib = info.Info.GetCustomAttributes( typeof( DescriptionAttribute ), true ) as DescriptionAttribute[];
			ReturnsAttribute[] returnAttrib = info.Info.GetCustomAttributes( typeof( ReturnsAttribute ), true ) as ReturnsAttribute[];
			ParameterAttribute[] paramAttrib = info.Info.GetCustomAttributes( typeof( ParameterAttribute ), true ) as ParameterAttribute[];

			if ( descAttrib.Length > 0 )
				methodDump.AppendLine( descAttrib[0].ToString() );

			if ( paramAttrib.Length > 0 )
			{
				ParameterInfo[] methodParams = info.Info.GetParameters();

				StringBuilder exampleString = new StringBuilder();
				exampleString.Append( ";Example: " + info.Name + "(" );
				int methodParamCount = 0;
				int paramAttribParamCount = 0;

				methodDump.AppendLine( "{|" );
				methodDump.AppendLine( "|+ align=\"top\" style=\"caption-side: top; text-align: left;\" | '''Parameters'''" );

				Dictionary<string, ParameterAttribute> paramDict = new Dictionary<string, ParameterAttribute>();
				foreach ( ParameterInfo param in methodParams )
				{
					paramDict.Add( param.Name, null );
					if ( !param.IsOut )
						++methodParamCount;
				}
				foreach ( ParameterAttribute attrib in paramAttrib )
				{
					if ( paramDict.ContainsKey( attrib.Name ) )
						paramDict[attrib.Name] = attrib;
				}

				foreach ( KeyValuePair<string, ParameterAttribute> paramKv in paramDict )
				{
					string name = paramKv.Key;
					ParameterAttribute attrib = paramKv.Value;
					if ( attrib != null )
					{
						methodDump.AppendLine( "|-" );
						methodDump.AppendLine( "|''" + name + "''||" + attrib.Description );
						if ( !string.IsNullOrEmpty( attrib.Example ) )
						{
							if ( paramAttribParamCount > 0 )
								exampleString.Append( ", " );
							exampleString.Append( attrib.Example );
							++paramAttribParamCount;
						}
					}
				}

				methodDump.AppendLine( "|}" );
				exampleString.Append( ")" );
				methodDump.AppendLine();
				if ( paramAttribParamCount == methodParamCount )
				{
					methodDump.AppendLine( exampleString.ToString() );
				}
			}

			if ( returnAttrib.Length > 0 )
				methodDump.AppendLine( ";Returns: " + returnAttrib[0].ToString() );
			return methodDump.ToString();
		}



		public static void DisplayWikiHelpDump()
		{
			using ( new Common.Tracker() )
			{
				StringBuilder help = new StringBuilder();
				try
				{
					help.AppendLine( "== Functions ==" );
					help.AppendLine();

					SortedDictionary<string, List<string>> helpMap = new SortedDictionary<string, List<string>>();
					foreach ( var methodInfo in _methodList )
					{
						CategoryAttribute[] catAttrib = methodInfo.Info.GetCustomAttributes( typeof( CategoryAttribute ), true ) as CategoryAttribute[];
						foreach ( CategoryAttribute c in catAttrib )
						{
							string category = c.ToString();
							if ( !helpMap.ContainsKey( category ) )
								helpMap.Add( category, new List<string>() );

							// A method with several categories is listed under each one, and one
							// with no category never appears in the dump.
							helpMap[category].Add( methodInfo.Name );
						}
					}

					foreach ( KeyValuePair<string, List<string>> categoryList in helpMap )
					{
						categoryList.Value.Sort();
						help.AppendLine( "=== " + categoryList.Key + " ===" );
						help.AppendLine( "----" );
						foreach ( string name in categoryList.Value )
						{
							help.Append( BuildWikiMethodDump( name ) );
							help.AppendLine( "----" );
						}
						help.AppendLine();
					}
				}
				catch { }
				Log( help.ToString() );
			}
		}

		public static void Log( string message )
		{
			if ( _logHandler != null )
				lock ( _logHandler )
					_logHandler( message );
		}

		public static void EnableLogging( ScriptLogHandler logHandler )
		{
			_logHandler = logHandler;
		}



		/// <summary>
		/// Hooks the DeubgHook event to provide script debug information to the user.
		/// This is also used to track whether our application is running lua code at
		/// the time.
		/// </summary>
		private static void DebugHook( object sender, DebugHookEventArgs e )
		{
			// Entering any call sets the in-script flag and any return clears it, so after a
			// nested call returns the flag reads false even though the outer chunk is still
			// running.
			switch ( e.LuaDebug.eventCode )
			{
				case EventCodes.LUA_HOOKCALL:
					_usingScript = true;
					return;

				case EventCodes.LUA_HOOKLINE:
					// Only line events at call depth 1 update the current line, so log prefixes
					// show the line in the top-level script rather than inside called functions.
					if ( e.LuaDebug.i_ci != 1 )
						return;
					_currentLine = e.LuaDebug.currentline;
					break;

				case EventCodes.LUA_HOOKRET:
				case EventCodes.LUA_HOOKTAILRET:
					_usingScript = false;
					break;

				default:
					return;
			}
		}



		public static bool Query( string query, out string queryResult )
		{
			// Initialize for returning failure value.
			queryResult = null;

			try
			{
				// The query text is spliced into a Lua expression and its result stored in a
				// global, so it must be a single expression; a statement or a syntax error makes
				// DoString throw and the method return false.
				_lua.DoString( "__FS3D_QUERY_VAR__ = tostring(" + query + ")" );
				queryResult = _lua.GetString( "__FS3D_QUERY_VAR__" );
			}
			catch
			{
				return false;
			}

			// A nil result reads back as null; it is reported as the text "nil" so a successful
			// query never yields a null string.
			if ( queryResult == null )
				queryResult = "nil";

			Log( string.Format( "Query: \"{0}\"=\"{1}\"", query, queryResult ) );

			return true;
		}

		#endregion
	}

	#endregion
}
