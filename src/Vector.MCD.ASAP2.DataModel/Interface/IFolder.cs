using System.Collections.Generic;

namespace Vector.MCD.ASAP2.DataModel.Interface
{
  /// <summary>
  /// Variables and sub-folders are exposed both as name references and as resolved objects.
  /// </summary>
  public interface IFolder : INamedBaseItem, IItemWithReferences
  {
    IEnumerable<INamedReference> SubFolderNames { get; }
    IEnumerable<IFolder> SubFolders { get; }
    /// <summary>
    /// A folder may have several parents, so ParentFolders is a sequence, not a single folder.
    /// </summary>
    IEnumerable<IFolder> ParentFolders { get; }
    bool TopLevel { get; }
    
    IEnumerable<INamedReference> VariableNames { get; }
    IEnumerable<IVariable> Variables { get; }
    IAnnotations Annotations { get; }
    IIfDataObjects IfDataObjects { get; }

    /// <summary>
    /// Unlike the IFolder overload, this overload takes only a name, so it has no folder object on
    /// which to set a parent relation.
    /// </summary>
    void AddSubFolder(string name, ReferenceType refType);

    /// <summary>
    /// Add a new sub folder. This method also sets the parent folder relation
    /// of the subFolder
    /// </summary>
    /// <param name="subFolder">The sub folder to be added</param>
    void AddSubFolder(IFolder subFolder);

    /// <summary>
    /// This methos removes the specified parentFolder from the list of
    /// parents this folder is assigned to and removes this folder from the
    /// childs of the parentFolder specified
    /// </summary>
    /// <param name="parentFolder"></param>
    void RemoveFromParent(IFolder parentFolder);

    /// <summary>
    /// Restore the relations between the parent and the child, which has been
    /// removed with <see cref="RemoveFromParent"/>. This method does not change the
    /// references.
    /// </summary>
    void RestoreParentFolder(IFolder parentFolder);

    bool IsEmpty(bool ignoreInvalidReferences);

    /// <summary>
    /// Check, if this folder directly contains the specified variable. Check also sub-folder if searchRecursive is set.
    /// </summary>
    /// <param name="var"></param>
    /// <returns></returns>
    bool ContainsVariable(IVariable var, bool searchRecursive);

    /// <summary>
    /// This method is required for references.
    /// It adds a variable by finding it first in the variable reference list
    /// and adding those variable by name to this folder, which have the
    /// same reference name and type then the variable specified
    /// </summary>
    /// <param name="variable">
    /// The variable whoes reference name contains the name of the variable
    /// to be added
    /// </param>
    /// <param name="refType">
    /// The reference type the source of this variable has to the object pointed to
    /// </param>
    void AddVariable(IVariable variable, ReferenceType refType);

    /// <summary>
    /// Remove all variables references with the specified type.
    /// </summary>
    /// <param name="refType"></param>
    void RemoveVariables(ReferenceType refType);

    /// <summary>
    /// By default this overload checks for an existing entry first. The four-argument overload
    /// makes the caller choose whether to check.
    /// </summary>
    void AddVariable(string name, ReferenceType refType, bool checkForExisiting = true);

    void AddVariable(string name, IVariable variable, ReferenceType refType, bool checkForExisiting);

    /// <summary>
    /// Returns every matching reference rather than a single one.
    /// </summary>
    IEnumerable<INamedReference> FindVariable(string name);

    bool HasSubFolder(IFolder folder);

    /// <summary>
    /// The method deletes the reference to an variable. This method does not
    /// look in subfolders.
    /// </summary>
    /// <param name="variable">
    /// The variable whoes references have to be deleted
    /// </param>
    void RemoveVariableAssignment(IVariable variable);
    /// <summary>
    /// Set-based overload that removes the assignments of many variables in one call.
    /// </summary>
    void RemoveVariableAssignment(HashSet<IVariable> variables);
  }
}
