/*
 * Provides one lazily created shared instance, guarded by double-checked locking.
 */
using UnityEngine;
namespace BxUtilityKit
{
    public class Singleton
    {
      protected Singleton() {}
  
        /// <summary>
        /// volatile ensures that a thread reading the field sees the fully constructed instance.
        /// </summary>
        private static volatile Singleton instance;
        private static object syncRoot = new Object();
      
        public static Singleton Instance
        {
           get 
           {
              if (instance == null) 
              {
                 lock (syncRoot) 
                 {
                    // Checked again inside the lock so that two threads passing the first check
                    // create only one instance.
                    if (instance == null) 
                        instance = new Singleton();
                 }
              }
  
              return instance;
           }
        }
    }
}
