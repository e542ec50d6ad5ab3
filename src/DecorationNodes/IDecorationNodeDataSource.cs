using System;
using Belsavel.CellBoard;

namespace Belsavel.DecorationNodes
{
    /// <summary>
    /// Definition of an interface to a data source for information about decoration nodes within the
    /// cell board.
    /// </summary>
    public interface IDecorationNodeDataSource
    {
        /// <summary>
        /// Gets the decoration node message for a node based on the provided node identifier.
        /// </summary>
        /// <param name="nodeId">The node identifier for the desired node.</param>
        /// <returns>The decoration node message for the provided node, null if one could not be retrieved.</returns>
        IDecorationNodeMessage GetDecorationNodeMessageForNodeId(int nodeId);

        /// <summary>
        /// Gets a random node identifier corresponding to a particular type of node.
        /// </summary>
        /// <param name="nodeType">The node type of the node for which to return a random node identifier.</param>
        /// <param name="randomSeed">NULL to use a random number generator for choosing the random node identifier.
        /// A value to grab a random node identifier based on a seed value.</param>
        /// <returns>The node identifier corresponding with the desired node, null if one could not be chosen.</returns>
        Nullable<int> GetRandomNodeIdForNodeType(string nodeType, Nullable<ulong> randomSeed);
    }

    /// <summary>
    /// Definition of an interface to a data source for information about user-defined nodes. User-defined
    /// nodes are nodes whose identifier can be changed by placing an egg from a pet into the node.
    /// </summary>
    public interface IUserDefinedNodesDataSource
    {
        /// <summary>
        /// Gets the user-defined node identifier for a user-defined node at a particular index.
        /// </summary>
        /// <param name="nodeIndex">The index of the node for which to retrieve the node identifier.</param>
        /// <returns>The node identifier of the node at the provided index, null if one could not
        /// be retrieved.</returns>
        Nullable<int> GetNodeIdForUserDefinedNodeAtIndex(int nodeIndex);

        /// <summary>
        /// Sets the node identifier of the user-defined node at a particular index.
        /// </summary>
        /// <param name="nodeIndex">The index of the decoration node for which to change the node identifier.</param>
        /// <param name="nodeId">The new node identifier to be used by the node at the provided index.</param>
        void SetNodeIdForUserDefinedNodeAtIndex(int nodeIndex, int nodeId);
    }
}
