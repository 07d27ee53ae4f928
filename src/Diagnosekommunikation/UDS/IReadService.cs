/*
 * Contract for a read service that runs without arguments and yields a typed response.
 */
using System.Threading.Tasks;



namespace Diagnosekommunikation.UDS
{
  
    public interface IReadService<TResponse>
    {
        Task<TResponse> ExecuteService();   
    }
}
