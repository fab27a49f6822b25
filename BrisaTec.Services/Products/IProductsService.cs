
namespace BrisaTec.Services.Products
{
    /// <summary>
    /// ProductsService 接口
    /// </summary>
    public interface IProductsService
    {
    }
}
