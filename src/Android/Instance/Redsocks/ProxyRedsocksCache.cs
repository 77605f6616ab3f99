using System;
using System.Collections.Generic;

namespace Android.Instance.Redsocks
{
   /// <summary>
   /// Process-wide cache mapping string keys to string values, reached only through Instance.
   /// </summary>
   class ProxyRedsocksCache
   {
      static Lazy<ProxyRedsocksCache> instance;
      private readonly Dictionary<string, string> _value;
      readonly object cacheLock;

      static ProxyRedsocksCache()
      {
         // Lazy with its default thread-safety mode builds the single instance once, on first
         // access to Instance.
         instance = new Lazy<ProxyRedsocksCache>(() => new ProxyRedsocksCache());
      }

      ProxyRedsocksCache()
      { 
         _value = new Dictionary<string, string>();
         cacheLock = new object();
      }

      public static ProxyRedsocksCache Instance
	  {
		  get
		  {
			return instance.Value;
		  }
	  }

      /// <summary>
      /// Returns null when the key is absent rather than throwing as the indexer would. Reads take
      /// the same lock as writes, as a Dictionary must not be read while it is written.
      /// </summary>
      public string Get(string key)
	  {
		 lock (cacheLock)
		 if (_value.ContainsKey(key)) return _value[key];
		 else return null;
	  }
      /// <summary>
      /// Overwrites any existing value for the key; writes are serialized on cacheLock.
      /// </summary>
      public void Set(string key, string value)
      {
         try
         {
            System.Threading.Monitor.Enter(cacheLock);
            _value[key] = value;
         }
         finally
         {
            // Exit is guarded so the finally block does not throw if Enter never took the lock.
            if (System.Threading.Monitor.IsEntered(cacheLock))
               System.Threading.Monitor.Exit(cacheLock);
         }
      }
   }
}
