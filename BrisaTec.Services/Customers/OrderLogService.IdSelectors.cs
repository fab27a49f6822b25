/*
 * Each of the six private static methods in the combin region takes an OrderLog and returns its
 * Id, the same projection GetAllXiaoshouTX writes inline as n => n.Id, and passing null throws
 * NullReferenceException.
 */
using System;
using BrisaTec.Core.Domain.Customers;
using BrisaTec.Services.Events;
using BrisaTec.Core.Data;
using System.Web;
using System.Transactions;
using System.Data.SqlClient;

namespace BrisaTec.Services.Customers
{
    public partial class OrderLogService : IOrderLogService
    {
        #region combin

        /// <summary>
        /// The six bodies are identical, so any one of them works as a Func&lt;OrderLog, Guid&gt;
        /// in place of another.
        /// </summary>
        private static Guid SelectOrderLogId1(OrderLog n)
        {

            return n.Id;
        }
        private static Guid SelectOrderLogId2(OrderLog n)
        {

            return n.Id;
        }

        private static Guid SelectOrderLogId3(OrderLog n)
        {

            return n.Id;
        }

        private static Guid SelectOrderLogId4(OrderLog n)
        {

            return n.Id;
        }

        private static Guid SelectOrderLogId5(OrderLog n)
        {

            return n.Id;
        }

        private static Guid SelectOrderLogId6(OrderLog n)
        {

            return n.Id;
        }
        #endregion
    }
}
