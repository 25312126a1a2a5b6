/*
 * Resolves assemblies the runtime cannot find by serving them from resources embedded in the
 * executing assembly. Attach hooks ResolveAssembly onto the current AppDomain's AssemblyResolve
 * event once. Each request is first checked against a cache of names that already failed, then
 * against assemblies already loaded, then looked up by lowercased, culture-prefixed name in the
 * resource tables filled by the static constructor. Resources ending in .compressed are inflated
 * with Deflate into memory before Assembly.Load, and a matching symbol resource is loaded
 * alongside when one exists.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Threading;

namespace Costura
{
  internal static class AssemblyLoader
  {
    /// <summary>
    /// Guards nullCache only; the two name tables are filled once in the static constructor and are
    /// only read afterwards.
    /// </summary>
    private static readonly object nullCacheLock = new object();
    /// <summary>
    /// Full requested names, as passed in ResolveEventArgs.Name, that had no embedded resource;
    /// only key presence is checked, the bool value is never read.
    /// </summary>
    private static readonly Dictionary<string, bool> nullCache = new Dictionary<string, bool>();
    /// <summary>
    /// Maps a lowercased simple name, prefixed with the culture name and a dot for non-neutral
    /// cultures, to the manifest resource holding the assembly.
    /// </summary>
    private static readonly Dictionary<string, string> assemblyNames = new Dictionary<string, string>();
    /// <summary>
    /// Uses the same keys as assemblyNames, mapped to the resource holding the matching symbol
    /// file.
    /// </summary>
    private static readonly Dictionary<string, string> symbolNames = new Dictionary<string, string>();
    /// <summary>
    /// Stays 0 until Attach first runs, then becomes 1; it is swapped atomically so the handler is
    /// added at most once.
    /// </summary>
    private static int isAttached;

    /// <summary>
    /// Maps a null culture to an empty string so the culture comparisons never dereference null.
    /// </summary>
    private static string CultureToString(CultureInfo culture)
    {
      if (culture == null)
        return "";
      return culture.Name;
    }

    private static Assembly ReadExistingAssembly(AssemblyName name)
    {
      Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
      for (int index = 0; index < assemblies.Length; ++index)
      {
        AssemblyName loadedName = assemblies[index].GetName();
        // Matches on simple name and culture only, case-insensitively, so a loaded assembly of any
        // version satisfies the request.
        if (string.Equals(loadedName.Name, name.Name, StringComparison.InvariantCultureIgnoreCase) && string.Equals(AssemblyLoader.CultureToString(loadedName.CultureInfo), AssemblyLoader.CultureToString(name.CultureInfo), StringComparison.InvariantCultureIgnoreCase))
          return assemblies[index];
      }
      return null;
    }

    private static void CopyTo(Stream source, Stream destination)
    {
      byte[] buffer = new byte[81920];
      int count;
      // Reads in 81920-byte chunks until Read returns 0 at end of stream.
      while ((count = source.Read(buffer, 0, buffer.Length)) != 0)
        destination.Write(buffer, 0, count);
    }

    private static Stream LoadStream(string fullname)
    {
      Assembly executingAssembly = Assembly.GetExecutingAssembly();
      if (fullname.EndsWith(".compressed"))
      {
        // The compressed resource is fully inflated into a MemoryStream so the caller gets a
        // seekable stream with a known Length; the resource and Deflate streams are disposed on
        // return while the MemoryStream stays open for the caller.
        using (Stream manifestResourceStream = executingAssembly.GetManifestResourceStream(fullname))
        {
          using (DeflateStream sourceStream = new DeflateStream(manifestResourceStream, CompressionMode.Decompress))
          {
            MemoryStream destination = new MemoryStream();
            AssemblyLoader.CopyTo(sourceStream, destination);
            // Rewinds so the caller reads from the first inflated byte.
            destination.Position = 0L;
            return destination;
          }
        }
      }
      else
        return executingAssembly.GetManifestResourceStream(fullname);
    }

    private static Stream LoadStream(Dictionary<string, string> resourceNames, string name)
    {
      string fullname;
      // An unknown key returns null, which ReadFromEmbeddedResources treats as having no embedded
      // copy.
      if (resourceNames.TryGetValue(name, out fullname))
        return AssemblyLoader.LoadStream(fullname);
      return null;
    }

    private static byte[] ReadStream(Stream stream)
    {
      // Sizes the buffer from stream.Length, so the stream must support Length.
      byte[] buffer = new byte[stream.Length];
      stream.Read(buffer, 0, buffer.Length);
      return buffer;
    }

    private static Assembly ReadFromEmbeddedResources(Dictionary<string, string> assemblyNames, Dictionary<string, string> symbolNames, AssemblyName requestedAssemblyName)
    {
      string key = requestedAssemblyName.Name.ToLowerInvariant();
      // Example: a request for operation with culture de gives the key de.operation, while a
      // neutral culture keeps the key operation.
      if (requestedAssemblyName.CultureInfo != null && !string.IsNullOrEmpty(requestedAssemblyName.CultureInfo.Name))
        key = string.Format("{0}.{1}", requestedAssemblyName.CultureInfo.Name, key);
      byte[] buffer;
      using (Stream stream = AssemblyLoader.LoadStream(assemblyNames, key))
      {
        if (stream == null)
          return null;
        buffer = AssemblyLoader.ReadStream(stream);
      }
      // Symbols are optional; without a matching resource the assembly is loaded from its bytes
      // alone.
      using (Stream symbolStream = AssemblyLoader.LoadStream(symbolNames, key))
      {
        if (symbolStream != null)
        {
          byte[] rawSymbolStore = AssemblyLoader.ReadStream(symbolStream);
          return Assembly.Load(buffer, rawSymbolStore);
        }
      }
      return Assembly.Load(buffer);
    }

    public static Assembly ResolveAssembly(object sender, ResolveEventArgs e)
    {
      object obj = AssemblyLoader.nullCacheLock;
      bool lockTaken = false;
      try
      {
        // Under the lock, names that already failed are rejected before any parsing or resource
        // lookup.
        Monitor.Enter(obj, ref lockTaken);
        if (AssemblyLoader.nullCache.ContainsKey(e.Name))
          return null;
      }
      finally
      {
        if (lockTaken)
          Monitor.Exit(obj);
      }
      // Parsing the display name gives the simple name and culture used by both lookups below.
      AssemblyName name = new AssemblyName(e.Name);
      Assembly existingAssembly = AssemblyLoader.ReadExistingAssembly(name);
      if (existingAssembly != null)
        return existingAssembly;
      Assembly assembly = AssemblyLoader.ReadFromEmbeddedResources(AssemblyLoader.assemblyNames, AssemblyLoader.symbolNames, name);
      if (assembly == null)
      {
        obj = AssemblyLoader.nullCacheLock;
        lockTaken = false;
        try
        {
          // Records the miss under the same lock; later calls with the identical name string
          // return null at the first check.
          Monitor.Enter(obj, ref lockTaken);
          AssemblyLoader.nullCache[e.Name] = true;
        }
        finally
        {
          if (lockTaken)
            Monitor.Exit(obj);
        }
        // Only when Flags equals Retargetable exactly is the name handed back to Assembly.Load for
        // normal binding.
        if (name.Flags == AssemblyNameFlags.Retargetable)
          assembly = Assembly.Load(name);
      }
      return assembly;
    }

    static AssemblyLoader()
    {
      // Registers six embedded dependencies by lowercased name, each with both a compressed
      // assembly resource and a compressed symbol resource.
      AssemblyLoader.assemblyNames.Add("driverobject", "costura.driverobject.dll.compressed");
      AssemblyLoader.symbolNames.Add("driverobject", "costura.driverobject.pdb.compressed");
      AssemblyLoader.assemblyNames.Add("driverserviceex", "costura.driverserviceex.dll.compressed");
      AssemblyLoader.symbolNames.Add("driverserviceex", "costura.driverserviceex.pdb.compressed");
      AssemblyLoader.assemblyNames.Add("messagemarshal", "costura.messagemarshal.dll.compressed");
      AssemblyLoader.symbolNames.Add("messagemarshal", "costura.messagemarshal.pdb.compressed");
      AssemblyLoader.assemblyNames.Add("operation", "costura.operation.dll.compressed");
      AssemblyLoader.symbolNames.Add("operation", "costura.operation.pdb.compressed");
      AssemblyLoader.assemblyNames.Add("cymetor", "costura.cymetor.dll.compressed");
      AssemblyLoader.symbolNames.Add("cymetor", "costura.cymetor.pdb.compressed");
      AssemblyLoader.assemblyNames.Add("vanview", "costura.vanview.dll.compressed");
      AssemblyLoader.symbolNames.Add("vanview", "costura.vanview.pdb.compressed");
    }

    public static void Attach()
    {
      // Calls after the first return immediately, so the handler is never subscribed twice.
      if (Interlocked.Exchange(ref AssemblyLoader.isAttached, 1) == 1)
        return;
      AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(AssemblyLoader.ResolveAssembly);
    }
  }
}
