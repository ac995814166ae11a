namespace Satisfaction.Properties
{
    /// <summary>
    /// Strongly typed access to the sounds in Resources.resx.
    /// </summary>
    internal class Resources
    {
        static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("Satisfaction.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.IO.UnmanagedMemoryStream kettei
        {
            get { return ResourceManager.GetStream("kettei"); }
        }

        internal static global::System.IO.UnmanagedMemoryStream SPECIAL4
        {
            get { return ResourceManager.GetStream("SPECIAL4"); }
        }
    }
}
