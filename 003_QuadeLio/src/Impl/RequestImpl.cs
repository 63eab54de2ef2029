/*
 * Wraps a Java request so .NET callers can set options and bind external variables. Each member
 * forwards to the Java request and wraps what comes back in .NET variable or option types. Options
 * are kept in a field and pushed to the Java side when set. EffectiveOptions is read fresh from
 * Java on every access. ModuleInvokeImpl builds on this class.
 */
using QuadeLio.Exceptions;
using QuadeLio.Types;

namespace QuadeLio.Impl
{
	/// <summary> Provides the backing implementation of a XccRequest object</summary>
	internal class RequestImpl : Request
	{
		private readonly com.lordarex.xcc.Request request;
		private readonly Session session;
		/// <summary>
		/// Not readonly, because the Options setter replaces it.
		/// </summary>
		private RequestOptions options;

		internal RequestImpl(com.lordarex.xcc.Request request, RequestOptions options, Session session)
		{
			this.request = request;
			this.session = session;
			// When no options are passed, the field wraps the Java request's current options
			// instead of holding null.
			this.options = (options == null) ? new RequestOptions(request.getOptions()) : options;
		}
	
		internal com.lordarex.xcc.Request JavaObject
		{
			get
			{
				return request;
			}
		}

		public Session Session
		{
			get
			{
				return session;
			}
		}

		public RequestOptions Options
		{
			get
			{
				return options;
			}
			set
			{
				// Set the options. The default is used if no options are supplied.
				options = (value == null) ? new RequestOptions() : value;
				// The Java request receives the Java form of the same options object, which keeps
				// the field and the request in step.
				request.setOptions(options.JavaObject);
			}
		}
	
		public RequestOptions EffectiveOptions
		{
			get
			{
				return new RequestOptions(request.getEffectiveOptions());
			}
		}
	
		public XdmVariable Variable
		{
			set
			{
				try
				{
					// The cast accepts only variables built by this library; any other XdmVariable
					// implementation throws InvalidCastException.
					request.setVariable(((XdmVariableImpl) value).JavaObject);
				}
				catch (com.lordarex.xcc.exceptions.UnimplementedFeatureException e)
				{
					throw new UnimplementedFeatureException(e);
				}
			}
		}

		public XdmVariable[] Variables
		{
			get
			{
				// getVariables() is called once for the length and again for each element. Every
				// Java variable gets a fresh XdmVariableImpl wrapper.
				XdmVariable[] theVars =
					new XdmVariable[request.getVariables().Length]; 
				for (int i = 0; i < theVars.Length; i++) 
					theVars[i] = new XdmVariableImpl(request.getVariables()[i]);
				return theVars;
			}
		}
	
		public XdmVariable SetNewVariable(XName xname, XdmValue val)
		{
			return new XdmVariableImpl(
				request.setNewVariable(xname.JavaObject, 
				((XdmValueImpl) val).JavaObject));
		}

		public XdmVariable SetNewVariable(string ns, string localname, ValueType type, object val)
		{
			return new XdmVariableImpl(request.setNewVariable(ns, 
				localname, type.JavaObject, val));
		}
	
		public XdmVariable SetNewVariable(string localname, ValueType type, object val)
		{
			return new XdmVariableImpl(request.setNewVariable(localname, type.JavaObject, val));
		}
	
		public XdmVariable SetNewStringVariable(string ns, string localname, string val)
		{
			return new XdmVariableImpl(request.setNewStringVariable(ns, 
				localname, val));
		}

		public XdmVariable SetNewStringVariable(string localname, string val)
		{
			return new XdmVariableImpl(request.setNewStringVariable( localname, val));
		}
	
		public XdmVariable SetNewIntegerVariable(string ns, string localname, long val)
		{
			return new XdmVariableImpl(request.setNewIntegerVariable(ns,
				localname, val));
		}
	
		public XdmVariable SetNewIntegerVariable(string localname, long val)
		{
			return new XdmVariableImpl(request.setNewIntegerVariable(localname, val));
		}

		public void ClearVariable(XdmVariable variable)
		{
			// The same cast rule as the Variable setter applies here.
			request.clearVariable(((XdmVariableImpl) variable).JavaObject);
		}

		public void ClearVariables()
		{
			request.clearVariables();
		}
	}
}
