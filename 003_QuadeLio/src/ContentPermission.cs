using System;

using QuadeLio;

namespace QuadeLio {
    using Capability = ContentCapability.Capability;

    /// <remarks>
    /// <p>
    /// This class describes permissions that are useful for inserting,
    /// updating, reading and executing content using the XDBC API.  The minimum
    /// required permissions for executing an XQuery request is
    /// <see cref="NewExecutePermission"/>,
    /// for reading data it is <see cref="NewReadPermission"/>, 
    /// for inserting data it is <see cref="NewInsertPermission"/>and for 
    /// updating data it is <see cref="NewUpdatePermission"/>. 
    /// </p>
    /// <p>
    /// Only one instance of an identical permission can exist per document,
    /// while many instances are allowed with differing values for the role,
    /// and/or capability.
    /// </p>
    /// <p>
    /// This class is immutable and thus safe to share across threads.
    ///  </p>
    /// </remarks>
    ///  @see ContentCapability
    public class ContentPermission {
        private readonly com.lordarex.xcc.ContentPermission permission;
		
        /// <param name="capability">The ContentCapability associated with this permission.</param>
        /// <param name="role">The role to be associated with content.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// If the specified capability is not valid.</exception>
        public ContentPermission(ContentCapability.Capability capability, String role) {
            try {
                permission = new com.lordarex.xcc.ContentPermission(ContentCapability.ToObject(capability), role);
            } catch (java.lang.IllegalArgumentException e) {
                throw new ArgumentOutOfRangeException(e.getMessage());
            }
        }
		
        /// <returns>The ContentCapability for this permission.</returns> 
        public virtual Capability Capability {
            get {
                return ContentCapability.ToEnum(permission.getCapability());
            }
        }

        /// <returns> The role for this permission.</returns> 
        public virtual String Role {
            get {
                return permission.getRole();
            }
        }

        /// <summary>
        /// Creates a new read ContentCapability with the specified role. 
        /// </summary>
        /// <param name="role">The role to be associated with this permission.</param>
        /// <returns>A new ContentPermission object with the specified parameters.</returns>
        public static ContentPermission NewReadPermission(String role) {
            return new ContentPermission(com.lordarex.xcc.ContentPermission.newReadPermission(role));
        }

        /// <summary>
        /// Creates a new insert ContentCapability with the specified role. 
        /// </summary>
        /// <param name="role">The role to be associated with this permission.</param>
        /// <returns>A new ContentPermission object with the specified parameters.</returns>
        public static ContentPermission NewInsertPermission(String role) {
            return new ContentPermission(com.lordarex.xcc.ContentPermission.newInsertPermission(role));
        }

        /// <summary>
        /// Creates a new update ContentCapability with the specified role. 
        /// </summary>
        /// <param name="role">The role to be associated with this permission.</param>
        /// <returns>A new ContentPermission object with the specified parameters.</returns>
        public static ContentPermission NewUpdatePermission(String role) {
            return new ContentPermission(com.lordarex.xcc.ContentPermission.newUpdatePermission(role));
        }
		
        /// <summary>
        /// Creates a new execute ContentCapability with the specified role. 
        /// </summary>
        /// <param name="role">The role to be associated with this permission.</param>
        /// <returns>A new ContentPermission object with the specified parameters.</returns>
        public static ContentPermission NewExecutePermission(String role) {
            return new ContentPermission(com.lordarex.xcc.ContentPermission.newExecutePermission(role));
        }

        public override String ToString() {
            return permission.toString();
        }

        /// <summary>
        /// The read ContentCapability.
        /// </summary>
        public static readonly Capability Read = ContentCapability.Capability.Read;

        /// <summary>
        /// The insert ContentCapability.
        /// </summary>
        public static readonly Capability Insert = ContentCapability.Capability.Insert;

        /// <summary>
        /// The update ContentCapability.
        /// </summary>
        public static readonly Capability Update = ContentCapability.Capability.Update;
		
        /// <summary>
        /// The execute ContentCapability.
        /// </summary>
        public static readonly Capability Execute = ContentCapability.Capability.Execute;

        internal ContentPermission(com.lordarex.xcc.ContentPermission permission) {
            this.permission = permission;
        }

        internal com.lordarex.xcc.ContentPermission Permission {
            get {
                return permission;
            }
        }
    }
}
