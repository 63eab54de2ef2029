namespace QuadeLio {
    /// <summary> Namespace level docs go here. </summary>
    class NamespaceDoc {
        private NamespaceDoc() {
        }
    }
}
