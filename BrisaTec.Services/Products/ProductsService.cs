/*
 * Declares ProductsService, which holds no fields and only a parameterless constructor.
 */
namespace BrisaTec.Services.Products
{
    public class ProductsService : IProductsService
    {
        public ProductsService()
        {
        }
    }
}
