/*
 * Temporarily overrides columns of the SysArguments row in the test database, for use in a using
 * block around a test. The constructor writes through a fresh context, remembering each column's
 * previous value, or adds a row when the table is empty. Dispose opens another context and either
 * puts the remembered values back or removes the row it added.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BrisaTec.Core.Domain.Setup;
using BrisaTec.Data;

namespace BrisaTec.Tests
{
    /// <summary>
    /// 在测试库里改系统参数（SysArguments 的那一行，没有就建一行），Dispose 时改回原值（或删去新建的行）。
    /// 站点各业务从库里读这些参数，不再取请求里的同名字段
    /// </summary>
    public sealed class Settings : IDisposable
    {
        /// <summary>
        /// Maps each property name to the value it held before Set; Dispose writes these back.
        /// </summary>
        readonly Dictionary<string, object> old = new Dictionary<string, object>();
        readonly bool created;

        /// <summary>字段名、值成对给出，如 Set("IsSystemSms", "1", "IsSmsMemReg", "1")</summary>
        public static Settings Set(params string[] nameValues) { return new Settings(nameValues); }

        Settings(string[] nameValues)
        {
            using (var db = new BrisaTecObjectContext(BrisaTec.Core.BrisaTec.GetConnStr()))
            {
                var row = db.Set<SysArguments>().FirstOrDefault();
                // When this is true, Dispose deletes the whole row instead of restoring single
                // columns.
                created = row == null;
                if (created)
                    row = db.Set<SysArguments>().Add(new SysArguments { Id = Guid.NewGuid() });
                for (int i = 0; i < nameValues.Length; i += 2)
                {
                    // Names must match SysArguments property names exactly. The text value is
                    // converted to the property's type with the invariant culture, so "1" becomes
                    // the number 1 for a numeric column.
                    var p = typeof(SysArguments).GetProperty(nameValues[i]);
                    old[p.Name] = p.GetValue(row);
                    p.SetValue(row, Convert.ChangeType(nameValues[i + 1], p.PropertyType, CultureInfo.InvariantCulture));
                }
                db.SaveChanges();
            }
        }

        public void Dispose()
        {
            using (var db = new BrisaTecObjectContext(BrisaTec.Core.BrisaTec.GetConnStr()))
            {
                var row = db.Set<SysArguments>().First();
                if (created)
                    db.Set<SysArguments>().Remove(row);
                else
                    foreach (var kv in old)
                        typeof(SysArguments).GetProperty(kv.Key).SetValue(row, kv.Value);
                db.SaveChanges();
            }
        }
    }
}
