namespace CymeLia.Properties
{
    using System.Drawing;

    /// <summary>
    /// The program's images, embedded in the assembly.
    /// </summary>
    internal class Resources
    {
        /// <summary>
        /// The splash screen's logo (a blank placeholder).
        /// </summary>
        internal static Bitmap logo2
        {
            get
            {
                using (var stream = typeof(Resources).Assembly.GetManifestResourceStream("CymeLia.Properties.logo2.png"))
                using (var image = Image.FromStream(stream))
                {
                    return new Bitmap(image);
                }
            }
        }
    }
}
