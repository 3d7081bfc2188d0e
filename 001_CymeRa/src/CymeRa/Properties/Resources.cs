/*
 * Gives typed access to bitmaps embedded in the assembly. One shared ResourceManager is created on
 * first use, and each image property asks it for an entry by name, passing the Culture override.
 * Culture and the manager are both static, so a value assigned to Culture changes the lookup for
 * every later call of every property.
 */
namespace Cymera.Properties;

[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
internal class Resources
{
    /// <summary>
    /// Cache for the manager. It stays null until ResourceManager is first read, and that same
    /// instance is returned on each later read.
    /// </summary>
    private static global::System.Resources.ResourceManager resourceMan;

    /// <summary>
    /// Null by default, in which case ResourceManager.GetObject resolves against the current UI
    /// culture of the calling thread.
    /// </summary>
    private static global::System.Globalization.CultureInfo resourceCulture;

    internal Resources()
    {
    }

    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    internal static global::System.Resources.ResourceManager ResourceManager
    {
        get
        {
            if (object.ReferenceEquals(resourceMan, null))
            {
                // The base name must equal the manifest name of the embedded .resources file,
                // which is namespace plus file name. If it does not, every lookup below fails with
                // MissingManifestResourceException.
                global::System.Resources.ResourceManager value = new global::System.Resources.ResourceManager("Cymera.Properties.Resources", typeof(Resources).Assembly);
                resourceMan = value;
            }
            return resourceMan;
        }
    }

    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    internal static global::System.Globalization.CultureInfo Culture
    {
        get
        {
            return resourceCulture;
        }
        set
        {
            resourceCulture = value;
        }
    }

    internal static global::System.Drawing.Bitmap Asteroid
    {
        get
        {
            // GetObject falls back from the requested culture toward the neutral resources, and
            // returns null when no entry by this name exists.
            object obj = ResourceManager.GetObject("Asteroid", resourceCulture);
            // A null result casts to a null Bitmap, while an entry of another type throws
            // InvalidCastException here.
            return (global::System.Drawing.Bitmap)obj;
        }
    }

    internal static global::System.Drawing.Bitmap CalPoint
    {
        get
        {
            object obj = ResourceManager.GetObject("CalPoint", resourceCulture);
            return (global::System.Drawing.Bitmap)obj;
        }
    }

    internal static global::System.Drawing.Bitmap Comet
    {
        get
        {
            object obj = ResourceManager.GetObject("Comet", resourceCulture);
            return (global::System.Drawing.Bitmap)obj;
        }
    }

    internal static global::System.Drawing.Bitmap FutureCalPoint
    {
        get
        {
            object obj = ResourceManager.GetObject("FutureCalPoint", resourceCulture);
            return (global::System.Drawing.Bitmap)obj;
        }
    }

    internal static global::System.Drawing.Bitmap Galaxy
    {
        get
        {
            object obj = ResourceManager.GetObject("Galaxy", resourceCulture);
            return (global::System.Drawing.Bitmap)obj;
        }
    }

    internal static global::System.Drawing.Bitmap GlobularCluster
    {
        get
        {
            object obj = ResourceManager.GetObject("GlobularCluster", resourceCulture);
            return (global::System.Drawing.Bitmap)obj;
        }
    }

    internal static global::System.Drawing.Bitmap Nebula
    {
        get
        {
            object obj = ResourceManager.GetObject("Nebula", resourceCulture);
            return (global::System.Drawing.Bitmap)obj;
        }
    }

    internal static global::System.Drawing.Bitmap OpenClusters
    {
        get
        {
            object obj = ResourceManager.GetObject("OpenClusters", resourceCulture);
            return (global::System.Drawing.Bitmap)obj;
        }
    }

    internal static global::System.Drawing.Bitmap OtherObject
    {
        get
        {
            object obj = ResourceManager.GetObject("OtherObject", resourceCulture);
            return (global::System.Drawing.Bitmap)obj;
        }
    }

    internal static global::System.Drawing.Bitmap PlanetaryNebula
    {
        get
        {
            object obj = ResourceManager.GetObject("PlanetaryNebula", resourceCulture);
            return (global::System.Drawing.Bitmap)obj;
        }
    }
}
