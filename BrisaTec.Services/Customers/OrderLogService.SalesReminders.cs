/*
 * Turns the stored sales reminders into alert entries. It loads every Remind whose RemindType is
 * XiaoshouRemind and runs one query per reminder, but only if the order log table has rows and
 * both the total DiscountMoney and total TotalNum are positive. Content picks the measured field,
 * Condition picks the comparison and TimeInfo supplies the threshold. Each reminder that matches
 * at least one OrderLog adds a two-element array: a message with the match count, and the matching
 * Ids joined by commas.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrisaTec.Core;
using BrisaTec.Core.Data;
using BrisaTec.Core.Domain.Customers;
using BrisaTec.Core.Domain.Setup;

namespace BrisaTec.Services.Customers
{
    public partial class OrderLogService : IOrderLogService
    {
        /// <summary>
        /// The list comes back empty when the table has no rows, when either overall total is zero
        /// or less, or when no reminder matches anything; entries follow the order in which the
        /// reminders were read.
        /// </summary>
        public List<string[]> GetAllXiaoshouTX()
        {
            List<string[]> tx = new List<string[]>();
            List<Remind> remind = this._RemindRepository.Table.Where(p => p.RemindType == (int)RemindType.XiaoshouRemind).ToList();
            // Any() is checked first because a Sum over zero rows comes back from the database as
            // NULL, which cannot be read into the non-nullable decimal totals below.
            if (this._orderLogRepository.Table.Any())
            {
                decimal totalNum = this._orderLogRepository.Table.Sum(x => x.TotalNum);
                decimal totalDiscountMoney = this._orderLogRepository.Table.Sum(x => x.DiscountMoney);
                // The two totals serve only as this gate and are never compared with any reminder
                // threshold.
                if (totalDiscountMoney > 0 && totalNum > 0)
                {
                    foreach (Remind re in remind)
                    {
                        // Content "0" measures DiscountMoney and "1" measures TotalNum; a reminder
                        // with any other Content adds nothing.
                        switch (re.Content)
                        {
                            case "0"://按销售额
                                // Condition is stored as text, so it is compared with the enum's
                                // integer value turned into a string.
                                if (re.Condition == ((int)NumberConditionRemind.GT).ToString())//大于
                                {
                                    // TimeInfo must hold a decimal number here; decimal.Parse
                                    // throws FormatException otherwise, and that ends the whole
                                    // method.
                                    decimal bian = decimal.Parse(re.TimeInfo);
                                    List<OrderLog> orderLogs = this._orderLogRepository.Table.Where(p => (p.DiscountMoney > bian)).ToList();
                                    if (orderLogs.Count > 0)
                                    {
                                        IEnumerable<Guid> ids = orderLogs.Select(n => n.Id);
                                        // string.Join writes each Guid in its default hyphenated
                                        // form, separated by commas, so two matches give "id1,id2"
                                        // and the message carries the count 2.
                                        string guidstr = string.Join(",", ids.ToList());
                                        tx.Add(new string[] { "销售额大于自定义设置的有" + orderLogs.Count + "条", guidstr });
                                    }

                                }
                                else if (re.Condition == ((int)NumberConditionRemind.LT).ToString())//小于
                                {
                                    decimal bian = decimal.Parse(re.TimeInfo);
                                    List<OrderLog> orderLogs = this._orderLogRepository.Table.Where(p => (p.DiscountMoney < bian)).ToList();
                                    if (orderLogs.Count > 0)
                                    {
                                        IEnumerable<Guid> ids = orderLogs.Select(n => n.Id);
                                        string guidstr = string.Join(",", ids.ToList());
                                        tx.Add(new string[] { "销售额小于自定义设置的有" + orderLogs.Count + "条", guidstr });
                                    }

                                }
                                else//等于
                                {
                                    // Any Condition text other than the GT and LT strings falls
                                    // into this branch, so an unrecognized code still filters on
                                    // DiscountMoney equal to the threshold.
                                    decimal bian = decimal.Parse(re.TimeInfo);
                                    List<OrderLog> orderLogs = this._orderLogRepository.Table.Where(p => (p.DiscountMoney == bian)).ToList();
                                    if (orderLogs.Count > 0)
                                    {
                                        IEnumerable<Guid> ids = orderLogs.Select(n => n.Id);
                                        string guidstr = string.Join(",", ids.ToList());
                                        tx.Add(new string[] { "销售额等于自定义设置的有" + orderLogs.Count + "条", guidstr });
                                    }

                                }
                                break;
                            case "1"://按数量
                                if (re.Condition == ((int)NumberConditionRemind.GT).ToString())//大于
                                {
                                    decimal bian = decimal.Parse(re.TimeInfo);
                                    // This is the same three-way comparison as the sales-amount
                                    // case, applied to TotalNum: with TimeInfo "5" and GT, logs
                                    // whose TotalNum is 6 or 5.5 match and a log with 5 does not.
                                    List<OrderLog> orderLogs = this._orderLogRepository.Table.Where(p => (p.TotalNum > bian)).ToList();
                                    if (orderLogs.Count > 0)
                                    {
                                        IEnumerable<Guid> ids = orderLogs.Select(n => n.Id);
                                        string guidstr = string.Join(",", ids.ToList());
                                        tx.Add(new string[] { "销售总数量大于自定义设置的有" + orderLogs.Count + "条", guidstr });
                                    }

                                }
                                else if (re.Condition == ((int)NumberConditionRemind.LT).ToString())//小于
                                {
                                    decimal bian = decimal.Parse(re.TimeInfo);
                                    List<OrderLog> orderLogs = this._orderLogRepository.Table.Where(p => (p.TotalNum < bian)).ToList();
                                    if (orderLogs.Count > 0)
                                    {
                                        IEnumerable<Guid> ids = orderLogs.Select(n => n.Id);
                                        string guidstr = string.Join(",", ids.ToList());
                                        tx.Add(new string[] { "销售总数量小于自定义设置的有" + orderLogs.Count + "条", guidstr });
                                    }

                                }
                                else//等于
                                {
                                    decimal bian = decimal.Parse(re.TimeInfo);
                                    List<OrderLog> orderLogs = this._orderLogRepository.Table.Where(p => (p.TotalNum == bian)).ToList();
                                    if (orderLogs.Count > 0)
                                    {
                                        IEnumerable<Guid> ids = orderLogs.Select(n => n.Id);
                                        string guidstr = string.Join(",", ids.ToList());
                                        tx.Add(new string[] { "销售总数量等于自定义设置的有" + orderLogs.Count + "条", guidstr });
                                    }

                                }
                                break;
                        }
                    }
                }
            }
            return tx;
        }
       
    }
}
