/*
 * Reads the EntityKey that a DbContext keeps for a tracked entity by going through the state
 * manager of the underlying ObjectContext.
 */
using System.Data.Entity;
using System.Windows;
using System.Data.Entity.Core;

namespace EFLib.Utils
{
    public class Utility 
    {
        public static EntityKey GetEntityKey<T>(DbContext context, T entity) where T : class
        {
            var octx = ((System.Data.Entity.Infrastructure.IObjectContextAdapter)context).ObjectContext;
            if (entity != null)
            {
                System.Data.Entity.Core.Objects.ObjectStateEntry ose;
                if (octx.ObjectStateManager.TryGetObjectStateEntry(entity, out ose))
                {
                    return ose.EntityKey;
                }
            }

            // Reached for a null entity or for one that the context does not track.
            return null;
        }
		
    }
}
