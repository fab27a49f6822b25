using System;
using BrisaTec.Core;
using BrisaTec.Data;
using BrisaTec.Core.Domain.Sys;
namespace BrisaTec.Services.Sys
{
    /// <summary>
    /// ShopService interface  商家
    /// </summary>
    public interface IShopService
    {
        /// <summary>
        /// Gets all Shops
        /// </summary>
        /// <param name="pageIndex">Page index</param>
        /// <param name="pageSize">Page size</param>
        /// <returns>Shops</returns>
        IPagedList<Shop> GetAllShops(string name, int pageIndex, int pageSize);
    	
        /// <summary>
        /// Inserts an Shop
        /// </summary>
        /// <param name="Shop">Shop</param>
        void InsertShop(Shop shop);
    	
        /// <summary>
        /// Updates the Shop
        /// </summary>
        /// <param name="Shop">Shop</param>
        void UpdateShop(Shop shop);

        /// <summary>
        /// Deletes an Shop
        /// </summary>
        /// <param name="Shop">Shop</param>
        void DeleteShop(Shop shop);
        void DeleteById(Guid id);
        /// <summary>
        /// Gets an Shop
        /// </summary>
        /// <param name="ShopId">Shop identifier</param>
        /// <returns>Shop</returns>
        Shop GetById(Guid id);
    }
}
