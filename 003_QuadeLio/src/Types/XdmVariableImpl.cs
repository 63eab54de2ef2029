/*
 * Pairs a name with a value and keeps a matching Java variable. When built from .NET parts, it
 * asks the Java ValueFactory for a new variable. When built from a Java variable, it wraps that
 * variable's name and value.
 */
namespace QuadeLio.Types
{
	/// <summary> Encapsulates a name and value pair.</summary>
	internal class XdmVariableImpl : XdmVariable
	{
		private readonly com.lordarex.xcc.types.XdmVariable jvariable;
		private readonly XName name;
		private readonly XdmValue val;

		internal XdmVariableImpl(XName name, XdmValue val)
		{
			this.name = name;
			this.val = val;
			// The value must be an XdmValueImpl, or the cast throws.
			jvariable = com.lordarex.xcc.ValueFactory.newVariable(name.JavaObject,((XdmValueImpl)val).JavaObject);
		}

		internal XdmVariableImpl(com.lordarex.xcc.types.XdmVariable jvariable)
		{
			this.jvariable = jvariable;
			name = new XName(jvariable.getName());
			val = new XdmValueImpl(jvariable.getValue());
		}

		public XName Name
		{
			get
			{
				return name;
			}
		}

		public XdmValue Value
		{
			get
			{
				return val;
			}
		}

		public override bool Equals(object otherObj)
		{
			// Equality and hashing use only the name, so two variables with the same name but
			// different values are equal.
			if (otherObj == null || !(otherObj is XdmVariable))
				return false;
			return ((XdmVariable) otherObj).Name.Equals(name);
		}

		public override int GetHashCode()
		{
			return name.GetHashCode();
		}
	
		internal com.lordarex.xcc.types.XdmVariable JavaObject
		{
			get
			{
				return jvariable;
			}
		}
	}
}
