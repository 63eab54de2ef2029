namespace QuadeLio.Types
{
    using com.lordarex.xcc.types;

    public interface XdmValue
    {
        /// <summary>
        /// Returns the <see cref="com.lordarex.xcc.types.ValueType"/> value for this instance.
        /// </summary>
        /// <value>type</value>
        ValueType ValueType { get; }

        /// <summary>
        /// Overrides <see cref="System.Object.ToString"/>
        /// </summary>
        /// <returns>value of as string. All XdmValues must provide an implementation of this method. Can return null.</returns>
        string AsString();
    }
}
