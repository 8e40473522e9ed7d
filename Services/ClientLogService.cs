/*
 * Implements ILogService with no members; its constructor ignores the repository factory it is
 * given.
 */
using Domain;

namespace Services {
    public class ClientLogService : ILogService {

        public ClientLogService(IRepositoryFactory repoFactIn) {
        }
    }
}
