/*
 * Seeds a new database: CreateDatabaseIfNotExists calls Seed only right after it has created the
 * database, and Seed then adds and saves a single Master account with RoleId 0 and State 1.
 */
using System;
using System.Data.Entity;
using BrisaTec.Core.Domain.Sys;

namespace BrisaTec.Data
{
    /// <summary>
    /// 数据库不存在时创建，并写入第一个超级操作员（账号 admin，密码 123456，RoleId 0）
    /// </summary>
    public class BrisaTecDbInitializer : CreateDatabaseIfNotExists<BrisaTecObjectContext>
    {
        protected override void Seed(BrisaTecObjectContext context)
        {
            // Id is set in code because BrisaTecObjectContext turns off database generation for
            // Guid Id properties.
            context.Set<Master>().Add(new Master
            {
                Id = Guid.NewGuid(),
                MasterAccount = "admin",
                Password = "123456",
                MasterName = "超级管理员",
                RoleId = 0,
                State = 1,
                CreateTime = DateTime.Now
            });
            context.SaveChanges();
        }
    }
}
