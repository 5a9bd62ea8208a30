/*
 * Turns a flat list of IF_DATA tokens into a tree of IF_DATA instances by walking the module's AML
 * definitions alongside the tokens. ParseTokenList loads the tokens onto a stack, finds the AML
 * member tagged IF_DATA and hands it to the recursive ParseTokenListInternal. That method creates
 * tagged unions, structs, strings and numbers through the module's IfDataFactory and attaches them
 * to a parent, list or array. Tokens are read through GetNextOptimizedToken, and each read is
 * recorded so PushBackToken can undo look-ahead. The stacks and container maps are shared state
 * that each ParseTokenList call resets.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Vector.MCD.ASAP2.DataModel.Interface;
using Vector.MCD.ASAP2.Reader.Interface;
using Vector.MCD.ASAP2.Reader.Properties;
using ErrorCode = Vector.MCD.ASAP2.Reader.Interface.ErrorCode;

namespace Vector.MCD.ASAP2.Reader.Internal
{
    /// <summary>
    /// This class parses the token list into the IF_DATA tree structure.
    /// </summary>
    internal class TokenListParser
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="TokenListParser" /> class.
        /// </summary>
        /// <param name="partialDatabases">The partial databases.</param>
        /// <param name="informationHandler">The information handler.</param>
        /// <param name="ignoreUnknownIfData">True if unknown IF_DATA should be ignored.</param>
        /// <param name="differentBlockBrackets">
        ///   <c>true</c> if different block brackets should be accepted; otherwis <c>false</c> for strict parsing.
        /// </param>
        internal TokenListParser(IPartialDatabases partialDatabases, IInformation informationHandler,
                                 bool ignoreUnknownIfData, bool differentBlockBrackets)
        {
            // Module stays null until ParseTokenList sets it, and every factory call in
            // ParseTokenListInternal goes through it, so parsing has to start from ParseTokenList.
            InformationHandler = informationHandler;
            IgnoreUnknownIfData = ignoreUnknownIfData;
            AllowDifferentBlockBrackets = differentBlockBrackets;
            Module = null;

            // TokenStack holds the unread tokens with the next one on top; PushBackStack records
            // each token taken by GetNextToken so that PushBackToken can hand back the token read
            // before it.
            TokenStack = new Stack<IfDataToken>();
            PushBackStack = new Stack<IfDataToken>();
            // Both maps are keyed by AML definition and hold the list or array currently
            // collecting the repeated or counted elements of that definition; ParseTokenList
            // clears them and a finished repeatable tag removes its own entries.
            ListContainers = new Dictionary<IAmlDefinition, IIfDataList>();
            ArrayContainers = new Dictionary<IAmlDefinition, IIfDataArray>();
            PartialDatabases = partialDatabases;

            // FileName is the fallback shown in messages when a token's file index has no partial
            // database; with KeepLongStrings off, strings longer than their AML length are cut.
            FileName = String.Empty;
            KeepLongStrings = false;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the informtion handler.
        /// </summary>
        /// <value>
        /// The informtion handler.
        /// </value>
        private IInformation InformationHandler { get; }

        /// <summary>
        /// Gets or sets the module.
        /// </summary>
        /// <value>
        /// The module.
        /// </value>
        private IModule Module { get; set; }

        /// <summary>
        /// Gets the token stack.
        /// </summary>
        /// <value>
        /// The token stack.
        /// </value>
        private Stack<IfDataToken> TokenStack { get; }

        /// <summary>
        /// Gets the push back stack.
        /// </summary>
        /// <value>
        /// The push back stack.
        /// </value>
        private Stack<IfDataToken> PushBackStack { get; }

        /// <summary>
        /// Gets a value indicating whether [ignore unknown if data].
        /// </summary>
        /// <value>
        /// <c>true</c> if [ignore unknown if data]; otherwise, <c>false</c>.
        /// </value>
        private bool IgnoreUnknownIfData { get; }

        /// <summary>
        /// Gets a value indicating whether [allow different block brackets].
        /// </summary>
        /// <value>
        /// <c>true</c> if [allow different block brackets]; otherwise, <c>false</c>.
        /// </value>
        private bool AllowDifferentBlockBrackets { get; }

        /// <summary>
        /// Gets the list containers.
        /// </summary>
        /// <value>
        /// The list containers.
        /// </value>
        private Dictionary<IAmlDefinition, IIfDataList> ListContainers { get; }

        /// <summary>
        /// Gets the array containers.
        /// </summary>
        /// <value>
        /// The array containers.
        /// </value>
        private Dictionary<IAmlDefinition, IIfDataArray> ArrayContainers { get; }

        /// <summary>
        /// Gets the partial databases.
        /// </summary>
        /// <value>
        /// The partial databases.
        /// </value>
        private IPartialDatabases PartialDatabases { get; }

        /// <summary>
        /// Gets or sets the name of the file.
        /// </summary>
        /// <value>
        /// The name of the file.
        /// </value>
        internal string FileName { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [keep long strings].
        /// </summary>
        /// <value>
        /// <c>true</c> if [keep long strings]; otherwise, <c>false</c>.
        /// </value>
        internal bool KeepLongStrings { get; set; }

        #endregion

        #region Private Methods

        /// <summary>
        /// Gets the token text.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <returns>The token text.</returns>
        private string GetTokenText(IfDataToken token)
        {
            // Renders a token for messages in roughly its source form: int and char tokens print
            // through their IntValue, doubles use up to 12 significant digits (G12), strings get
            // their quotes back, block markers print as /begin and /end, and unknown types give an
            // empty text.
            switch (token.TokenType)
            {
                case IfDataTokenType.TypeInt:
                    return token.IntValue.GetString();

                case IfDataTokenType.TypeDouble:
                    return token.DoubleValue.ToString("G12");

                case IfDataTokenType.TypeChar:
                    return token.IntValue.GetString();

                case IfDataTokenType.TypeSymbol:
                case IfDataTokenType.TypeKeyword:
                    return token.TokenText;

                case IfDataTokenType.TypeString:
                    return "\"" + token.TokenText + "\"";

                case IfDataTokenType.TypeBegin:
                    return "/begin";

                case IfDataTokenType.TypeEnd:
                    return "/end";

                default:
                    return "";
            }
        }

        /// <summary>
        /// Forwards the message.
        /// </summary>
        /// <param name="errorType">Type of the error.</param>
        /// <param name="token">The token.</param>
        /// <param name="text">The text.</param>
        private void ForwardMessage(ErrorType errorType, IfDataToken token, string text)
        {
            // Every message from this parser carries the IF_DATA syntax error code; only the
            // severity passed in differs.
            ErrorCode errorCode = ErrorCode.IfDataSyntaxError;
            string message;

            if (token != null)
            {
                // The token's file index selects the partial database whose path names the file;
                // without one the FileName property is used, and only the file name part of either
                // path is shown.
                IPartialDatabase database = PartialDatabases.GetDatabase((int)token.FileIndex);
                string fileName = (database != null) ? Path.GetFileName(database.FullPath) : Path.GetFileName(FileName);

                message = string.Format(Resources.kStrIfDataSyntaxDetailed, fileName, token.LineNumber, GetTokenText(token), text);
            }
            else
            {
                // Without a token there is no file, line or token text to show, so the short
                // format carries only the message.
                message = string.Format(Resources.kStrIfDataSyntaxSimple, text);
            }

            InformationHandler.OnMessage(new EventMessage(ReaderFactory.ComponentId, (uint)errorCode, errorType, null, message));
        }

        /// <summary>
        /// Errors the message.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="message">The message.</param>
        private void ErrorMessage(IfDataToken token, string message)
        {
            // Each caller returns null right after reporting an error, so an error always ends the
            // parse.
            ForwardMessage(ErrorType.Error, token, message);
        }

        /// <summary>
        /// Warnings the message.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="message">The message.</param>
        private void WarningMessage(IfDataToken token, string message)
        {
            // Warnings leave parsing running; they flag block bracket mismatches and strings
            // longer than their AML length.
            ForwardMessage(ErrorType.Warning, token, message);
        }

        /// <summary>
        /// Searches the aml member.
        /// </summary>
        /// <param name="tag">The tag.</param>
        /// <param name="inBlock">if set to <c>true</c> [in block].</param>
        /// <param name="amlDefinition">The aml definition.</param>
        /// <param name="index">The index.</param>
        /// <returns>A found AML member.</returns>
        private IAmlDefinition SearchAmlMember(string tag, bool inBlock, IAmlDefinition amlDefinition, ref int index)
        {
            // A null tag matches nothing and leaves index as the caller passed it.
            if (tag == null)
                return null;

            // Positions are counted from 1 along the sibling chain that starts at amlDefinition.
            int i = 1;

            for (IAmlDefinition member = amlDefinition; member != null; member = member.NextSibling, i++)
            {
                // The first pass also requires the block flag to match, so '/begin X' and a bare
                // 'X' can select different definitions that share the tag X.
                if (member.Tag.Equals(tag) && (member.Block == inBlock))
                {
                    index = i;
                    return member;
                }
            }

            // Only when mismatched brackets are allowed does a second pass ignore the block flag;
            // example: with siblings A (block) and B (no block), searching tag B with inBlock true
            // fails the first pass and returns B with index 2 here, and the caller then warns
            // about the mismatch.
            if (AllowDifferentBlockBrackets)
            {
                i = 1;

                for (IAmlDefinition member = amlDefinition; member != null; member = member.NextSibling, i++)
                {
                    if (member.Tag.Equals(tag))
                    {
                        index = i;
                        return member;
                    }
                }
            }

            // When nothing matches, index keeps whatever value the caller passed in.
            return null;
        }

        /// <summary>
        /// Adds the object to composite.
        /// </summary>
        /// <param name="root">The root.</param>
        /// <param name="instance">The instance.</param>
        private void AddObjectToComposite(IIfDataInstance root, IIfDataInstance instance)
        {
            // Only composite instances accept children; for a null or non-composite root the
            // instance is not attached anywhere.
            if (root is IIfDataComposition composition)
                composition.Add(instance);
        }

        /// <summary>
        /// Peeks the token.
        /// </summary>
        /// <returns></returns>
        private IfDataToken PeekToken()
        {
            // An empty stack makes Peek throw; that is turned into null, which the callers treat
            // as end of input.
            try
            {
                return TokenStack.Peek();
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Pops the token.
        /// </summary>
        /// <returns></returns>
        private IfDataToken PopToken()
        {
            // Like PeekToken, reading past the last token yields null instead of an exception, so
            // running out of tokens is reported through the normal syntax checks.
            try
            {
                return TokenStack.Pop();
            }
            catch (Exception)
            {
                return null;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Parses the token list.
        /// </summary>
        /// <param name="tokenList">The token list.</param>
        /// <param name="module">The module.</param>
        /// <returns></returns>
        internal IIfDataInstance ParseTokenList(List<IfDataToken> tokenList, IModule module)
        {
            // Reset data structures
            TokenStack.Clear();
            // Both stacks are cleared before the null and empty checks, so tokens from an earlier
            // call never survive, even when the new list is rejected.
            PushBackStack.Clear();

            if (tokenList == null)
                return null;

            if (tokenList.Count == 0)
                return null;

            // Module must be set before any parsing because AML lookup and every instance creation
            // go through it.
            Module = module;

            // Process token list in reverse order
            foreach (IfDataToken token in Enumerable.Reverse(tokenList))
                TokenStack.Push(token);

            // Reset data structures
            ListContainers.Clear();
            // Containers left from an earlier list would otherwise receive elements of this one,
            // because a repeated definition appends to an existing list for its key.
            ArrayContainers.Clear();

            // Process token queue
            bool parseWholeList = true;

            // A leading /begin means the list is a block closed by /end IF_DATA: /begin and the
            // token after it are dropped and a block IF_DATA definition is searched. Otherwise
            // only the first token is dropped, a non-block definition is searched and the whole
            // list must be consumed.
            if (TokenStack.Peek().TokenType == IfDataTokenType.TypeBegin)
            {
                // Skip "/begin" and "EV_xxx, FESTWERT, etc"
                PopToken();
                PopToken();
            }
            else
            {
                // Skip "EV_xxx, FESTWERT, etc"
                PopToken(); 

                // Continue parsing at the next sibling
                parseWholeList = false;  
            }

            IAmlDefinition root = null;

            // Each module-level AML definition heads a sibling chain; the first chain holding an
            // IF_DATA member whose block flag equals parseWholeList (or any IF_DATA member when
            // mismatched brackets are allowed) supplies the root.
            foreach (IAmlDefinition member in Module.AmlDefinitions)
            {
                int index = 0;

                if ((root = SearchAmlMember("IF_DATA", parseWholeList, member, ref index)) != null)
                    break;
            }

            // With IgnoreUnknownIfData set, a missing AML description quietly yields null instead
            // of an error.
            if (root == null)
            {
                if (!IgnoreUnknownIfData)
                    ErrorMessage(null, Resources.kStrAmlDescriptionNotFound);
                return null;
            }

            // The root is parsed by the tagged union branch of ParseTokenListInternal, so any
            // other AML type is rejected here.
            if (root.Type != AmlNodeType.TaggedUnion)
            {
                ErrorMessage(null, Resources.kStrWrongAmlTypeForIfData);
                return null;
            }

            IIfDataInstance rootObject = null;

            // Single-definition mode with a null root object: the tagged union branch creates the
            // union and stores it into rootObject through the ref parameter.
            if (ParseTokenListInternal(root, false, 0, ref rootObject) == null)
                return null;

            if (parseWholeList)
            {
                // IF_DATA may not contain any data outside "/begin IF_DATA" and "/end IF_DATA"
                IfDataToken token = PeekToken();
                // In block mode the remaining tokens must begin with /end followed by the symbol
                // IF_DATA; they are only inspected, not consumed.
                bool isTokenEnd = (token != null) && (token.TokenType == IfDataTokenType.TypeEnd);
                bool hasNextTokenTagIfData = false;

                if (isTokenEnd)
                {
                    // The /end token is popped only to look one token further, then pushed
                    // straight back, leaving the stack as it was.
                    IfDataToken endTag = PopToken();
                    IfDataToken nextToken = PeekToken();

                    TokenStack.Push(endTag);
                    hasNextTokenTagIfData = (nextToken != null) && (nextToken.TokenType == IfDataTokenType.TypeSymbol)
                                            && nextToken.TokenText.Equals("IF_DATA");
                }

                // A missing /end, or /end followed by anything other than IF_DATA, means data the
                // AML did not describe sits inside the block; the error points at the token found
                // there, which is null when the stack ran empty.
                if (!isTokenEnd || !hasNextTokenTagIfData)
                {
                    // /end IF_DATA expected
                    ErrorMessage(token, Resources.kStrSyntaxError);
                    return null;
                }
            }
            else
            {
                // Without the enclosing block, any leftover token is an error because nothing may
                // follow the parsed data.
                IfDataToken token = PeekToken();

                if (token != null)
                {
                    // End of list expected
                    ErrorMessage(token, Resources.kStrSyntaxError);
                    return null;
                }
            }

            // The result is the tagged union created for the IF_DATA root, with all parsed content
            // attached below it.
            return rootObject;
        }

        /// <summary>
        /// Pushes the back token.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <returns></returns>
        private IfDataToken PushBackToken(IfDataToken token)
        {
            // The token goes back on top of TokenStack so the next read returns it again; a null
            // token, as GetNextToken records at end of input, goes back too and still reads as end
            // of input.
            TokenStack.Push(token);

            try
            {
                // When the token is the latest recorded read, its record is dropped and the read
                // before it is returned, so calling PushBackToken again on the result undoes two
                // reads; example: after reading /begin and X, PushBackToken(X) returns /begin, and
                // pushing that back restores /begin X in order.
                if (PushBackStack.Peek() == token)
                {
                    PushBackStack.Pop();
                    return PushBackStack.Peek();
                }
            }
            catch (Exception exception)
            {
                // Any exception from either Peek, such as on an empty PushBackStack, is reported
                // as a push-back error carrying the exception and null is returned; the token
                // itself is already back on TokenStack.
                EventMessage eventMessage = new EventMessage(ReaderFactory.ComponentId,
                                                             (uint)ErrorCode.PushBack, ErrorType.Error, null, exception.Message)
                {
                    Exception = exception
                };

                InformationHandler.OnMessage(eventMessage);
            }

            // Null also comes back when the token was not the latest recorded read.
            return null;
        }

        /// <summary>
        /// Gets the next token.
        /// </summary>
        /// <returns></returns>
        private IfDataToken GetNextToken()
        {
            // Even a null result is recorded, so each read has a matching record that
            // PushBackToken can remove.
            IfDataToken result = PopToken();

            PushBackStack.Push(result);
            return result;
        }

        /// <summary>
        /// Gets the next optimized token.
        /// </summary>
        /// <returns></returns>
        private IfDataToken GetNextOptimizedToken()
        {
            IfDataToken firstToken = GetNextToken();

            if (firstToken != null)
            {
                // A '-' char followed by a number is folded into that number; example: the tokens
                // '-' and 5 return the int token now holding -5, and the sign token is consumed,
                // not returned.
                if ((firstToken.TokenType == IfDataTokenType.TypeChar) && (firstToken.IntValue.GetByte() == '-'))
                {
                    // Minus sign

                    IfDataToken nextToken = GetNextToken();

                    if (nextToken != null)
                    {
                        if (nextToken.TokenType == IfDataTokenType.TypeInt)
                        {
                            // The new int value receives the file name, resolved the same way as
                            // in ForwardMessage, and the token's line number.
                            IPartialDatabase database = PartialDatabases.GetDatabase((int)nextToken.FileIndex);
                            string fileName = (database != null) ? Path.GetFileName(database.FullPath) : Path.GetFileName(FileName);

                            nextToken.IntValue = new NodeTypeIntValue(InformationHandler, fileName,
                                                              nextToken.LineNumber, nextToken.IntValue.GetNegative());

                            return nextToken;
                        }
                        else if (nextToken.TokenType == IfDataTokenType.TypeDouble)
                        {
                            // The change is made on the token object itself, so a number that is
                            // pushed back and read again is already negative and carries no
                            // separate sign.
                            nextToken.DoubleValue = -nextToken.DoubleValue;
                            return nextToken;
                        }
                        else
                        {
                            // '-' followed by a token other than number, put back tokens
                            PushBackToken(nextToken);
                            return firstToken;
                        }
                    }
                }
                else if ((firstToken.TokenType == IfDataTokenType.TypeChar) && (firstToken.IntValue.GetByte() == '+'))
                {
                    // Plus sign

                    IfDataToken nextToken = GetNextToken();

                    if (nextToken != null)
                    {
                        // A '+' before a number is simply dropped and the number keeps its value.
                        if ((nextToken.TokenType == IfDataTokenType.TypeInt) ||
                            (nextToken.TokenType == IfDataTokenType.TypeDouble))
                        {
                            return nextToken;
                        }
                        else
                        {
                            // '+' followed by a token other than number, put back tokens
                            PushBackToken(nextToken);
                            return firstToken;
                        }
                    }
                }
            }

            // Reached for every other token and for a sign at end of input, where the null read
            // after the sign stays recorded on the push-back stack.
            return firstToken;
        }
        
        /// <summary>
        /// Parses the token list internal.
        /// </summary>
        /// <param name="amlRoot">The aml root.</param>
        /// <param name="parseWholeList">if set to <c>true</c> [parse whole list].</param>
        /// <param name="level">The level.</param>
        /// <param name="rootObject">The root object.</param>
        /// <returns></returns>
        private IIfDataInstance ParseTokenListInternal(IAmlDefinition amlRoot, bool parseWholeList, int level,
                                                    ref IIfDataInstance rootObject)
        {
            // Nesting deeper than 30 calls is reported and ends the parse with null, bounding the
            // recursion through structs, tagged unions and tags.
            if (level > 30) // recursion count is arbitrary and should not occur in reality anyway
            {
                ErrorMessage(null, Resources.kStrIfDataErrorTooManyRecursions);
                return null;
            }

            string message;
            IAmlDefinition amlPath;
            IAmlDefinition amlDefinition;
            IfDataToken token = null;
            IfDataTokenType tokenType = IfDataTokenType.TypeNone;
            bool matchFound;

            // Two modes: with parseWholeList false only amlRoot itself is parsed, once, and no
            // tags are searched; with true, amlRoot heads a sibling chain whose tagged members are
            // matched by tag in any order and whose untagged members are read positionally in
            // chain order.
            if (!parseWholeList)
            {
                amlDefinition = amlRoot;
                amlRoot = null;
                amlPath = null;
            }
            else
            {
                amlDefinition = null;
                amlPath = amlRoot;
            }

            // index counts the elements already stored for the current definition; array slots and
            // the repetition count of tags are based on it.
            int index = 0;

            do
            {
                matchFound = false;
                // Reset on every pass of the outer loop, so each numeric array starts filling at
                // slot 0.
                index = 0;

                // Skip aml definitions with a tag, they are matched by their tag
                if (amlDefinition == null)
                {
                    // amlPath stops on the next untagged definition, which becomes the one read
                    // positionally; null means only tagged members can still follow.
                    while ((amlPath != null) && amlPath.HasTag)
                    {
                        amlPath = amlPath.NextSibling;
                    }
                        
                    amlDefinition = amlPath;
                }

                // Tags are only searched in whole-list mode; any number of tagged members may
                // appear before each positional member, because a matched tag leaves amlDefinition
                // set and the outer loop comes back here.
                if (amlRoot != null)
                {
                    bool blockBegin = false;

                    // Search for tag
                    while (true)
                    {
                        // A tagged member may be written as '/begin TAG ...' or as a bare TAG;
                        // blockBegin records which form was read.
                        token = GetNextOptimizedToken();
                        tokenType = (token != null) ? token.TokenType : IfDataTokenType.TypeNone;

                        if (tokenType == IfDataTokenType.TypeBegin)
                        {
                            // Get block tag
                            token = GetNextOptimizedToken();
                            tokenType = (token != null) ? token.TokenType : IfDataTokenType.TypeNone;

                            blockBegin = true;
                        }

                        if ((token != null) && (token.TokenType == IfDataTokenType.TypeSymbol))
                        {
                            bool parseTagSequence = false;
                            int typeIndex = 0;
                            // The symbol is looked up among amlRoot and its siblings using the
                            // block form just read.
                            IAmlDefinition amlTag = SearchAmlMember(token.TokenText, blockBegin, amlRoot, ref typeIndex);

                            if (amlTag == null)
                            {
                                // An unknown symbol is not a tag of this level: it and any /begin
                                // before it go back on the stack, the second PushBackToken using
                                // the /begin token returned by the first.
                                token = PushBackToken(token);

                                if (blockBegin)
                                {
                                    token = PushBackToken(token);
                                    blockBegin = false;
                                }

                                // With no positional member left this level is complete, and the
                                // unknown symbol is left for an enclosing level.
                                if (amlDefinition == null)
                                    return rootObject;
                                break;
                            }

                            // Empty-typed tags carry no data: an instance with value 0 is added
                            // and the search goes on with the next token, without setting
                            // matchFound.
                            if (amlTag.Type == AmlNodeType.Empty)
                            {
                                // Get value after tag (internally)
                                byte value = 0;
                                IIfDataInstance ifDataValue = Module.IfDataFactory.CreateIfDataValue(amlTag, value);

                                AddObjectToComposite(rootObject, ifDataValue);
                                continue;
                            }

                            matchFound = true;

                            // A mismatch here can only come from the bracket-tolerant second pass
                            // of SearchAmlMember, and is only warned about.
                            if (blockBegin && !amlTag.Block)
                            {
                                message = String.Format(Resources.kStrkIfDataErrorNoBlock, token.TokenText);
                                WarningMessage(token, message);
                            }
                            else if (amlTag.Block && !blockBegin)
                            {
                                message = String.Format(Resources.kStrIfDataErrorBlock, token.TokenText);
                                WarningMessage(token, message);
                            }

                            // Loop of repeating tags
                            do
                            {
                                bool hasEndTag = false;

                                // Match tag
                                IIfDataInstance temp = ParseTokenListInternal(amlTag, false, level + 1, ref rootObject);

                                if (temp == null)
                                {
                                    // For a repeatable, tagged, non-RepeatTag member a null result
                                    // is taken as the end of the repetition and index is stepped
                                    // back one; for every other member a null result ends the
                                    // whole parse.
                                    if (amlTag.Repeatable && amlTag.HasTag && !amlTag.RepeatTag)
                                        index--;
                                    else
                                        return null;
                                }

                                // For the block form the /end is checked after the content; for a
                                // non-RepeatTag member it may instead come only after further
                                // repeated content.
                                if (blockBegin)
                                {
                                    // /end
                                    token = GetNextOptimizedToken();
                                    tokenType = (token != null) ? token.TokenType : IfDataTokenType.TypeNone;

                                    if (tokenType != IfDataTokenType.TypeEnd)
                                    {
                                        // Without RepeatTag several values may share one block, so
                                        // a token other than /end goes back and, for a repeatable
                                        // tag, the content parse repeats before /end is looked for
                                        // again; with RepeatTag each repetition needs its own
                                        // /end.
                                        if (!amlTag.RepeatTag)
                                        {
                                            // /end not expected, it may follow later
                                            PushBackToken(token);
                                        }
                                        else
                                        {
                                            // /end expected
                                            ErrorMessage(token, Resources.kStrIfDataErrorEndExpected);
                                            return null;
                                        }
                                    }
                                    else
                                    {
                                        // Get end block tag
                                        token = GetNextOptimizedToken();
                                        tokenType = (token != null) ? token.TokenType : IfDataTokenType.TypeNone;

                                        if (tokenType == IfDataTokenType.TypeSymbol)
                                        {
                                            // The name after /end must be exactly this tag;
                                            // another name or a non-symbol is an error.
                                            if (amlTag.Tag.Equals(token.TokenText))
                                            {
                                                hasEndTag = true;
                                            }
                                            else
                                            {
                                                message = String.Format(Resources.kStrIfDataErrorWrongEnd, amlTag.Tag);
                                                ErrorMessage(token, message);
                                                return null;
                                            }
                                        }
                                        else
                                        {
                                            message = String.Format(Resources.kStrIfDataErrorWrongEnd, amlTag.Tag);
                                            ErrorMessage(token, message);
                                            return null;
                                        }
                                    }
                                }

                                // A non-repeatable tag is parsed once per occurrence.
                                if (!amlTag.Repeatable)
                                    break;

                                index++;

                                // Block without RepeatTag: '/begin TAG a b c /end TAG' repeats the
                                // content parse until /end TAG has been seen, and hasEndTag stops
                                // that loop.
                                if (blockBegin && !amlTag.RepeatTag)
                                {
                                    if (hasEndTag)
                                        break;

                                    parseTagSequence = true;
                                }
                                else
                                {
                                    parseTagSequence = false;

                                    // Allow repeating of tag, if next token matches
                                    token = GetNextOptimizedToken();
                                    tokenType = (token != null) ? token.TokenType : IfDataTokenType.TypeNone;

                                    // Here blockBegin implies RepeatTag, so a repetition must
                                    // start with /begin and this same tag; anything else goes back
                                    // (both tokens when /begin was read) and the sequence ends.
                                    if (blockBegin)
                                    {
                                        // aml tag was inside a TAG { aml tag }
                                        if (tokenType == IfDataTokenType.TypeBegin)
                                        {
                                            // Get block tag
                                            token = GetNextOptimizedToken();
                                            tokenType = (token != null) ? token.TokenType : IfDataTokenType.TypeNone;

                                            if ((tokenType == IfDataTokenType.TypeSymbol) &&
                                                amlTag.Tag.Equals(token.TokenText))
                                            {
                                                parseTagSequence = true;
                                                // continue in a do-while jumps to the while
                                                // condition, which parseTagSequence has just made
                                                // true, so the next repetition is parsed.
                                                continue;
                                            }
                                            else
                                            {
                                                token = PushBackToken(token);
                                                token = PushBackToken(token);
                                                break;
                                            }
                                        }
                                        else
                                        {
                                            token = PushBackToken(token);
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        // RepeatTag without block: each repetition is introduced
                                        // by the bare tag again, and that tag symbol is consumed
                                        // here.
                                        if (amlTag.RepeatTag)
                                        {
                                            if (tokenType != IfDataTokenType.TypeSymbol)
                                            {
                                                token = PushBackToken(token);
                                                break;
                                            }

                                            if (amlTag.Tag.Equals(token.TokenText))
                                            {
                                                // Continue to parse tags
                                                parseTagSequence = true;
                                                continue;
                                            }

                                            token = PushBackToken(token);
                                            break;
                                        }
                                        else if ((tokenType != IfDataTokenType.TypeBegin)
                                                 && (tokenType != IfDataTokenType.TypeEnd)
                                                 && (tokenType != IfDataTokenType.TypeNone))
                                        {
                                            // No RepeatTag: repetitions carry no tag. A symbol
                                            // continues the sequence only if it names a member of
                                            // this tag's own content and index is above 0; a
                                            // number or string continues it if the last content
                                            // parse succeeded; /begin, /end and end of input close
                                            // it.
                                            if (tokenType == IfDataTokenType.TypeSymbol)
                                            {
                                                IAmlDefinition moduleDefinition = null;

                                                if (amlTag is IAmlComposition composition)
                                                {
                                                    var childEnumerator = composition.Children.GetEnumerator();
                                                    // The first child of a composition heads the chain
                                                    // of its members, so SearchAmlMember starting there
                                                    // looks through all of them.
                                                    moduleDefinition = childEnumerator.MoveNext()
                                                        ? SearchAmlMember(token.TokenText, false,
                                                                          childEnumerator.Current, ref typeIndex)
                                                        : null;
                                                }

                                                // The look-ahead symbol goes back so the next
                                                // content parse can consume it.
                                                if ((moduleDefinition != null) && (index > 0))
                                                {
                                                    token = PushBackToken(token);
                                                    parseTagSequence = true;
                                                    continue;
                                                }
                                            }
                                            else if (temp != null)
                                            {
                                                token = PushBackToken(token);
                                                parseTagSequence = true;
                                                continue;
                                            }
                                        }

                                        // All remaining cases return the look-ahead token and end
                                        // the repetition.
                                        token = PushBackToken(token);
                                        break;
                                    }
                                }
                            } while (parseTagSequence);

                            // Dropping this tag's list and array means a later, separate
                            // occurrence of the same tag starts new containers instead of
                            // appending to these.
                            if (amlTag.Repeatable)
                            {
                                // remove container elements, for following tags
                                ListContainers.Remove(amlTag);
                                ArrayContainers.Remove(amlTag);
                            }

                            matchFound = true;
                            break;
                        }
                        else
                        {
                            // A non-symbol, or end of input, cannot be a tag, so it goes back;
                            // after /begin the returned token is the /begin itself, so the error
                            // below points at it.
                            token = PushBackToken(token);

                            if (blockBegin)
                            {
                                ErrorMessage(token, Resources.kStrIfDataErrorEmptyBegin);
                                return null;
                            }
                        }

                        // A non-symbol ends the tag search and leads on to the positional member,
                        // if there is one.
                        break;
                    }
                }

                // Reached when no tag matched in this pass; matchFound is set so the outer loop
                // runs again and looks for tags before the next positional member.
                if ((amlDefinition != null) && !matchFound)
                {
                    matchFound = true;

                    // Empty definitions add an instance with value 0 and return at once, so later
                    // siblings on amlPath are not visited in this call.
                    if (amlDefinition.Type == AmlNodeType.Empty)
                    {
                        byte value = 0;
                        IIfDataInstance ifDataValue = Module.IfDataFactory.CreateIfDataValue(amlDefinition, value);

                        AddObjectToComposite(rootObject, ifDataValue);
                        return rootObject;
                    }

                    // A tagged union reads its selector tag, optionally enclosed in /begin ...
                    // /end, and then parses only the selected member.
                    if (amlDefinition.Type == AmlNodeType.TaggedUnion)
                    {
                        bool hasBeginTag = false;

                        // Get union tag enclosed by "begin/end"
                        token = GetNextOptimizedToken();
                        tokenType = (token != null) ? token.TokenType : IfDataTokenType.TypeNone;

                        if (tokenType == IfDataTokenType.TypeBegin)
                        {
                            token = GetNextOptimizedToken();
                            tokenType = (token != null) ? token.TokenType : IfDataTokenType.TypeNone;

                            hasBeginTag = true;
                        }

                        // The selector must be a symbol; end of input or any other token type is
                        // an error.
                        if (tokenType != IfDataTokenType.TypeSymbol)
                        {
                            ErrorMessage(token, Resources.kStrIfDataErrorTaggedUnionNoTag);
                            return null;
                        }

                        int typeIndex = 0;
                        IAmlDefinition tag = null;

                        // The selector is searched among the union's members, the chain headed by
                        // its first child, with the block form actually read.
                        if (amlDefinition is IAmlComposition composition)
                        {
                            var childEnumerator = composition.Children.GetEnumerator();
                            tag = childEnumerator.MoveNext()
                                ? SearchAmlMember(token.TokenText, hasBeginTag, childEnumerator.Current, ref typeIndex)
                                : null;
                        }

                        if (tag == null)
                        {
                            // An unknown selector is silent only for a union tagged IF_DATA while
                            // IgnoreUnknownIfData is set; otherwise it is an error. Either way
                            // null is returned.
                            if (!amlDefinition.Tag.Equals("IF_DATA") || !IgnoreUnknownIfData)
                                ErrorMessage(token, Resources.kStrIfDataErrorTagNotFound);
                            return null;
                        }

                        if (tag != null)
                        {
                            IIfDataInstance taggedUnion = Module.IfDataFactory
                                                                .CreateIfDataTaggedUnion(amlDefinition);

                            // Put object into array/list if necessary;
                            if (rootObject != null)
                            {
                                // A repeatable definition gets one list per definition, created on
                                // first use and attached to the parent; a counted one (Count above
                                // 0) gets one array, put into that list when there is one, else
                                // into the parent.
                                if (amlDefinition.Repeatable)
                                {
                                    if (!ListContainers.ContainsKey(amlDefinition))
                                    {
                                        IIfDataList list = Module.IfDataFactory.CreateIfDataList(amlDefinition);

                                        ListContainers.Add(amlDefinition, list);

                                        AddObjectToComposite(rootObject, list);
                                    }
                                }

                                if (amlDefinition.Count > 0)
                                {
                                    if (!ArrayContainers.ContainsKey(amlDefinition))
                                    {
                                        IIfDataArray array = Module.IfDataFactory.CreateIfDataArray(amlDefinition);

                                        ArrayContainers.Remove(amlDefinition);
                                        ArrayContainers.Add(amlDefinition, array);

                                        if (ListContainers.ContainsKey(amlDefinition))
                                            ListContainers[amlDefinition].Append(array);
                                        else
                                            AddObjectToComposite(rootObject, array);
                                    }
                                }

                                // An array takes precedence over a list, so a repeatable counted
                                // definition stores into its array, which itself sits in the list;
                                // uncontained instances go straight into the parent.
                                if (ArrayContainers.ContainsKey(amlDefinition))
                                {
                                    ArrayContainers[amlDefinition].SetAt(taggedUnion, index);
                                }
                                else if (ListContainers.ContainsKey(amlDefinition))
                                {
                                    IIfDataList ifDataList = ListContainers[amlDefinition];

                                    ifDataList?.Append(taggedUnion);
                                }
                                else
                                {
                                    AddObjectToComposite(rootObject, taggedUnion);
                                }
                            }
                            else
                            {
                                // With no parent yet this union becomes the tree root, which is
                                // how ParseTokenList obtains the IF_DATA instance.
                                rootObject = taggedUnion;
                            }

                            // Parse everything after the tag tag.
                            if (ParseTokenListInternal(tag, false, level + 1, ref taggedUnion) == null)
                                return null;

                            // A selector opened with /begin must be closed by /end and the same
                            // selector name after the member's data.
                            if (hasBeginTag)
                            {
                                // Get end
                                token = GetNextOptimizedToken();
                                tokenType = (token != null) ? token.TokenType : IfDataTokenType.TypeNone;

                                if (tokenType != IfDataTokenType.TypeEnd)
                                {
                                    ErrorMessage(token, Resources.kStrIfDataErrorEndExpected);
                                    return null;
                                }

                                // Get end tag
                                token = GetNextOptimizedToken();
                                tokenType = (token != null) ? token.TokenType : IfDataTokenType.TypeNone;

                                if ((tokenType != IfDataTokenType.TypeSymbol) || !tag.Tag.Equals(token.TokenText))
                                {
                                    message = String.Format(Resources.kStrIfDataErrorWrongEnd, tag.Tag);
                                    ErrorMessage(token, message);
                                    return null;
                                }
                            }

                            matchFound = true;
                        }
                    }
                    else if (amlDefinition.Type == AmlNodeType.Struct ||
                             amlDefinition.Type == AmlNodeType.TaggedStruct)
                    {
                        // Create struct
                        IIfDataInstance ifDataStruct;

                        // The struct instance is created and placed before its members are parsed,
                        // so members are added into it as they are read.
                        if (amlDefinition.Type == AmlNodeType.TaggedStruct)
                            ifDataStruct = Module.IfDataFactory.CreateIfDataTaggedStruct(amlDefinition);
                        else
                            ifDataStruct = Module.IfDataFactory.CreateIfDataStruct(amlDefinition);

                        // Put object into array/list if necessary;
                        if (amlDefinition.Repeatable)
                        {
                            // Same list and array placement as for tagged unions; the list is
                            // created on the first occurrence of the definition and reused
                            // afterwards.
                            if (!ListContainers.ContainsKey(amlDefinition))
                            {
                                IIfDataList list = Module.IfDataFactory.CreateIfDataList(amlDefinition);

                                ListContainers.Add(amlDefinition, list);
                                AddObjectToComposite(rootObject, list);
                            }
                        }

                        if (amlDefinition.Count > 0)
                        {
                            if (!ArrayContainers.ContainsKey(amlDefinition))
                            {
                                IIfDataArray array = Module.IfDataFactory.CreateIfDataArray(amlDefinition);

                                ArrayContainers.Remove(amlDefinition);
                                ArrayContainers.Add(amlDefinition, array);

                                if (ListContainers.ContainsKey(amlDefinition))
                                    ListContainers[amlDefinition].Append(array);
                                else
                                    AddObjectToComposite(rootObject, array);
                            }
                        }

                        // The struct goes into the array slot at index, else into the list, else
                        // into the parent.
                        if (ArrayContainers.ContainsKey(amlDefinition))
                            ArrayContainers[amlDefinition].SetAt(ifDataStruct, index);
                        else if (ListContainers.ContainsKey(amlDefinition))
                            ListContainers[amlDefinition].Append(ifDataStruct);
                        else
                            AddObjectToComposite(rootObject, ifDataStruct);

                        // Struct can only contain one definition which handles its parameters
                        IAmlDefinition subDefinition = null;

                        // The struct's first child heads its member chain, which is parsed in
                        // whole-list mode: untagged members in order, tagged ones by tag. A struct
                        // without children reads no tokens.
                        if (amlDefinition is IAmlComposition composition)
                        {
                            var subEnumerator = composition.Children.GetEnumerator();
                            subDefinition = subEnumerator.MoveNext() ? subEnumerator.Current : null;
                        }
                            
                        if ((subDefinition != null) && (ParseTokenListInternal(subDefinition, true, level + 1, ref ifDataStruct) == null))
                            return null;
                    }
                    else if ((amlDefinition.Type == AmlNodeType.Char) && (amlDefinition.Count != 0))
                    {
                        // Char with a nonzero Count is a string of at most Count characters; a
                        // string token is expected, but a bare symbol is accepted as its text too.
                        token = GetNextOptimizedToken();
                        tokenType = (token != null) ? token.TokenType : IfDataTokenType.TypeNone;

                        if (tokenType != IfDataTokenType.TypeString)
                        {
                            if ((tokenType != IfDataTokenType.TypeSymbol) ||
                                (amlDefinition.HasTag && amlDefinition.Repeatable && !amlDefinition.RepeatTag))
                            {
                                // For a repeatable, tagged, non-RepeatTag definition a mismatch is
                                // not an error: the token goes back and null tells the tag loop
                                // that the repetition has ended.
                                if (amlDefinition.Repeatable && amlDefinition.HasTag && !amlDefinition.RepeatTag)
                                {
                                    token = PushBackToken(token);
                                    return null;
                                }

                                ErrorMessage(token, Resources.kStrIfDataErrorStringExpected);
                                return null;
                            }
                        }

                        do
                        {
                            string tmpString = token.TokenText;

                            // Text longer than Count is warned about and, unless KeepLongStrings
                            // is set, cut to Count characters; example: Count 4 and "ABCDEF" give
                            // a warning and the text ABCD.
                            if (tmpString.Length > amlDefinition.Count)
                            {
                                message = String.Format(Resources.kStrIfDataWarningStringTooLong, tmpString);
                                WarningMessage(token, message);

                                if (!KeepLongStrings)
                                    tmpString = tmpString.Substring(0, (int)amlDefinition.Count);
                            }

                            IIfDataString ifDataString = Module.IfDataFactory.CreateIfDataString(amlDefinition);

                            ifDataString.Text = tmpString;

                            // Strings are never put into arrays; repeatable ones share one list
                            // per definition, all others go straight into the parent.
                            if (amlDefinition.Repeatable)
                            {
                                if (!ListContainers.ContainsKey(amlDefinition))
                                {
                                    IIfDataList list = Module.IfDataFactory.CreateIfDataList(amlDefinition);

                                    ListContainers.Add(amlDefinition, list);
                                    AddObjectToComposite(rootObject, list);
                                }
                            }

                            if (ListContainers.ContainsKey(amlDefinition))
                            {
                                IIfDataList ifDataList = ListContainers[amlDefinition];

                                ifDataList?.Append(ifDataString);
                            }
                            else
                            {
                                AddObjectToComposite(rootObject, ifDataString);
                            }

                            // Only a repeatable untagged string keeps reading, taking each
                            // following string token as another element; tagged ones are repeated
                            // by the tag loop instead.
                            if (amlDefinition.Repeatable && !amlDefinition.HasTag)
                            {
                                token = GetNextOptimizedToken();
                                tokenType = (token != null) ? token.TokenType : IfDataTokenType.TypeNone;
                            }
                            else
                            {
                                break;
                            }
                        } while (tokenType == IfDataTokenType.TypeString);

                        // Only a token read ahead is put back
                        if (amlDefinition.Repeatable && !amlDefinition.HasTag)
                            token = PushBackToken(token);
                    }
                    else if (((amlDefinition.Type == AmlNodeType.Char) && (amlDefinition.Count == 0)) ||
                             (amlDefinition.Type == AmlNodeType.Int) || (amlDefinition.Type == AmlNodeType.Long) ||
                             (amlDefinition.Type == AmlNodeType.UChar) || (amlDefinition.Type == AmlNodeType.UInt) ||
                             (amlDefinition.Type == AmlNodeType.ULong) || (amlDefinition.Type == AmlNodeType.Enum) ||
                             (amlDefinition.Type == AmlNodeType.Float) || (amlDefinition.Type == AmlNodeType.Int64) ||
                             (amlDefinition.Type == AmlNodeType.UInt64) || (amlDefinition.Type == AmlNodeType.Double))
                    {
                        // The AML type fixes the accepted token type: float and double take double
                        // tokens (ints are converted below), enums take symbols naming an
                        // enumerator, and every integer type takes int tokens.
                        IfDataTokenType storedTokenType;

                        if ((amlDefinition.Type == AmlNodeType.Float) || (amlDefinition.Type == AmlNodeType.Double))
                        {
                            storedTokenType = IfDataTokenType.TypeDouble;
                        }
                        else if(amlDefinition.Type == AmlNodeType.Enum)
                        {
                            storedTokenType = IfDataTokenType.TypeSymbol;
                        }
                        else
                        {
                            storedTokenType = IfDataTokenType.TypeInt;
                        }

                        // readNextToken is false only when a look-ahead token from the previous
                        // pass is already waiting to be used.
                        bool readNextToken = true;

                        do
                        {
                            if (readNextToken)
                            {
                                token = GetNextOptimizedToken();
                                tokenType = (token != null) ? token.TokenType : IfDataTokenType.TypeNone;

                                // If an enum is expected but a number is parsed, the number is taken as enum value
                                if ((storedTokenType == IfDataTokenType.TypeSymbol) && (tokenType == IfDataTokenType.TypeInt))
                                {
                                    // From here on, the remaining elements of this definition are
                                    // also expected as ints.
                                    storedTokenType = tokenType;
                                }
                            }

                            if ((tokenType == storedTokenType) ||
                                (tokenType == IfDataTokenType.TypeInt && storedTokenType == IfDataTokenType.TypeDouble))
                            {
                                // An int where a float or double is expected is converted on the
                                // token itself, so it reads as a double from now on.
                                if (tokenType == IfDataTokenType.TypeInt && storedTokenType == IfDataTokenType.TypeDouble)
                                {
                                    token.DoubleValue = token.IntValue.GetDouble();
                                    tokenType = IfDataTokenType.TypeDouble;
                                    token.TokenType = IfDataTokenType.TypeDouble;
                                }

                                IIfDataInstance value = null;

                                if (amlDefinition.Repeatable)
                                {
                                    if (!ListContainers.ContainsKey(amlDefinition))
                                    {
                                        IIfDataList list = Module.IfDataFactory.CreateIfDataList(amlDefinition);

                                        ListContainers.Add(amlDefinition, list);
                                        AddObjectToComposite(rootObject, list);
                                    }
                                }

                                // For a counted definition a fresh array is created at the first
                                // element (index 0), replacing any earlier one for this
                                // definition, and attached to the list or parent.
                                if (amlDefinition.Count > 0)
                                {
                                    if (index == 0)
                                    {
                                        IIfDataArray array = null;

                                        // The switch lists every AML type this branch accepts with
                                        // a nonzero Count.
                                        switch (amlDefinition.Type)
                                        {
                                            case AmlNodeType.Char:
                                            case AmlNodeType.UChar:
                                            case AmlNodeType.Int:
                                            case AmlNodeType.UInt:
                                            case AmlNodeType.Long:
                                            case AmlNodeType.ULong:
                                            case AmlNodeType.Int64:
                                            case AmlNodeType.UInt64:
                                            case AmlNodeType.Float:
                                            case AmlNodeType.Double:
                                            case AmlNodeType.Enum:
                                                array = Module.IfDataFactory.CreateIfDataArray(amlDefinition);
                                                break;
                                        }

                                        if (array != null)
                                        {
                                            ArrayContainers.Remove(amlDefinition);
                                            ArrayContainers.Add(amlDefinition, array);

                                            if (ListContainers.ContainsKey(amlDefinition))
                                            {
                                                IIfDataList ifDataList = ListContainers[amlDefinition];

                                                ifDataList?.Append(array);
                                            }
                                            else
                                            {
                                                AddObjectToComposite(rootObject, array);
                                            }
                                        }
                                    }
                                }

                                // Int tokens are narrowed by AML type: Char to sbyte, UChar to
                                // byte, Int to short, UInt to ushort, Long to int, ULong to uint,
                                // Int64 to long, UInt64 to ulong; each value then goes into the
                                // array at index, else onto the list, else becomes a standalone
                                // value.
                                if (tokenType == IfDataTokenType.TypeInt)
                                {
                                    sbyte sbyteValue;
                                    byte byteValue;
                                    short shortValue;
                                    ushort ushortValue;
                                    int intValue;
                                    uint uintValue;
                                    long longValue;
                                    ulong ulongValue;

                                    switch (amlDefinition.Type)
                                    {
                                        case AmlNodeType.Char:
                                            sbyteValue = token.IntValue.GetSByte();

                                            if (ArrayContainers.ContainsKey(amlDefinition))
                                                ArrayContainers[amlDefinition].SetAt(sbyteValue, index);
                                            else if (ListContainers.ContainsKey(amlDefinition))
                                                ListContainers[amlDefinition].Append(sbyteValue);
                                            else
                                                value = Module.IfDataFactory.CreateIfDataValue(amlDefinition, sbyteValue);
                                            break;

                                        case AmlNodeType.UChar:
                                            byteValue = token.IntValue.GetByte();

                                            if (ArrayContainers.ContainsKey(amlDefinition))
                                                ArrayContainers[amlDefinition].SetAt(byteValue, index);
                                            else if (ListContainers.ContainsKey(amlDefinition))
                                                ListContainers[amlDefinition].Append(byteValue);
                                            else
                                                value = Module.IfDataFactory.CreateIfDataValue(amlDefinition, byteValue);
                                            break;

                                        case AmlNodeType.Int:
                                            shortValue = token.IntValue.GetInt16();

                                            if (ArrayContainers.ContainsKey(amlDefinition))
                                                ArrayContainers[amlDefinition].SetAt(shortValue, index);
                                            else if (ListContainers.ContainsKey(amlDefinition))
                                                ListContainers[amlDefinition].Append(shortValue);
                                            else
                                                value = Module.IfDataFactory.CreateIfDataValue(amlDefinition, shortValue);
                                            break;

                                        case AmlNodeType.UInt:
                                            ushortValue = token.IntValue.GetUInt16();

                                            if (ArrayContainers.ContainsKey(amlDefinition))
                                                ArrayContainers[amlDefinition].SetAt(ushortValue, index);
                                            else if (ListContainers.ContainsKey(amlDefinition))
                                                ListContainers[amlDefinition].Append(ushortValue);
                                            else
                                                value = Module.IfDataFactory.CreateIfDataValue(amlDefinition, ushortValue);
                                            break;

                                        case AmlNodeType.Long:
                                            intValue = token.IntValue.GetInt32();

                                            if (ArrayContainers.ContainsKey(amlDefinition))
                                                ArrayContainers[amlDefinition].SetAt(intValue, index);
                                            else if (ListContainers.ContainsKey(amlDefinition))
                                                ListContainers[amlDefinition].Append(intValue);
                                            else
                                                value = Module.IfDataFactory.CreateIfDataValue(amlDefinition, intValue);
                                            break;

                                        case AmlNodeType.ULong:
                                            uintValue = token.IntValue.GetUInt32();

                                            if (ArrayContainers.ContainsKey(amlDefinition))
                                                ArrayContainers[amlDefinition].SetAt(uintValue, index);
                                            else if (ListContainers.ContainsKey(amlDefinition))
                                                ListContainers[amlDefinition].Append(uintValue);
                                            else
                                                value = Module.IfDataFactory.CreateIfDataValue(amlDefinition, uintValue);
                                            break;

                                        case AmlNodeType.Int64:
                                            longValue = token.IntValue.GetInt64();

                                            if (ArrayContainers.ContainsKey(amlDefinition))
                                                ArrayContainers[amlDefinition].SetAt(longValue, index);
                                            else if (ListContainers.ContainsKey(amlDefinition))
                                                ListContainers[amlDefinition].Append(longValue);
                                            else
                                                value = Module.IfDataFactory.CreateIfDataValue(amlDefinition, longValue);
                                            break;

                                        case AmlNodeType.UInt64:
                                            ulongValue = token.IntValue.GetUInt64();

                                            if (ArrayContainers.ContainsKey(amlDefinition))
                                                ArrayContainers[amlDefinition].SetAt(ulongValue, index);
                                            else if (ListContainers.ContainsKey(amlDefinition))
                                                ListContainers[amlDefinition].Append(ulongValue);
                                            else
                                                value = Module.IfDataFactory.CreateIfDataValue(amlDefinition, ulongValue);
                                            break;

                                        case AmlNodeType.Enum:
                                            // A numeric enum value is accepted only if some
                                            // enumerator of the definition has exactly that value;
                                            // otherwise it is an error.
                                            var intConstValue = token.IntValue.GetInt32();
                                            var isValidConst = false;

                                            if (amlDefinition is IAmlEnumeration amlDefinitionEnum)
                                            {
                                                var valueEnumerator = amlDefinitionEnum.EnumValues.GetEnumerator();
                                                while (valueEnumerator.MoveNext())
                                                {
                                                    if (valueEnumerator.Current.Value == intConstValue)
                                                    {
                                                        isValidConst = true;
                                                    }
                                                }
                                            }

                                            if (!isValidConst)
                                            {
                                                message = string.Format(Resources.kStrIfDataErrorInvalidEnumValue2, token.IntValue.GetString());
                                                    ErrorMessage(token, message);
                                                return null;
                                            }

                                            if (ArrayContainers.ContainsKey(amlDefinition))
                                                ArrayContainers[amlDefinition].SetAt(intConstValue, index);
                                            else if (ListContainers.ContainsKey(amlDefinition))
                                                ListContainers[amlDefinition].Append(intConstValue);
                                            else
                                                value = Module.IfDataFactory.CreateIfDataValue(amlDefinition, intConstValue);
                                            break;
                                    }
                                }
                                else if (tokenType == IfDataTokenType.TypeDouble)
                                {
                                    // Double tokens reach here only for Float and Double
                                    // definitions; Float narrows the value to single precision.
                                    switch (amlDefinition.Type)
                                    {
                                        case AmlNodeType.Float:
                                            float floatValue = (float)token.DoubleValue;

                                            if (ArrayContainers.ContainsKey(amlDefinition))
                                                ArrayContainers[amlDefinition].SetAt(floatValue, index);
                                            else if (ListContainers.ContainsKey(amlDefinition))
                                                ListContainers[amlDefinition].Append(floatValue);
                                            else
                                                value = Module.IfDataFactory.CreateIfDataValue(amlDefinition, floatValue);
                                            break;

                                        case AmlNodeType.Double:
                                            double doubleValue = token.DoubleValue;

                                            if (ArrayContainers.ContainsKey(amlDefinition))
                                                ArrayContainers[amlDefinition].SetAt(doubleValue, index);
                                            else if (ListContainers.ContainsKey(amlDefinition))
                                                ListContainers[amlDefinition].Append(doubleValue);
                                            else
                                                value = Module.IfDataFactory.CreateIfDataValue(amlDefinition, doubleValue);
                                            break;
                                    }
                                }
                                else
                                {
                                    // Find userdefined string

                                    IAmlEnumerator amlEnum = null;

                                    // A symbol is resolved by enumerator name to that enumerator's
                                    // integer value, the first match winning; an unknown name is
                                    // reported with the definition's name when it has one.
                                    if (amlDefinition is IAmlEnumeration amlDefinitionEnum)
                                    {
                                        var valueEnumerator = amlDefinitionEnum.EnumValues.GetEnumerator();
                                        while (valueEnumerator.MoveNext())
                                        {
                                            if (valueEnumerator.Current.Name.Equals(token.TokenText))
                                            {
                                                amlEnum = valueEnumerator.Current;
                                                break;
                                            }
                                        }
                                    }

                                    if (amlEnum == null)
                                    {
                                        if (amlDefinition.HasName)
                                        {
                                            message = String.Format(Resources.kStrIfDataErrorInvalidEnumValue1,
                                                                    token.TokenText, amlDefinition.Name);
                                            ErrorMessage(token, message);
                                        }
                                        else
                                        {
                                            message = String.Format(Resources.kStrIfDataErrorInvalidEnumValue2, token.TokenText);
                                            ErrorMessage(token, message);
                                        }

                                        return null;
                                    }

                                    int intValue = amlEnum.Value;

                                    if (ArrayContainers.ContainsKey(amlDefinition))
                                        ArrayContainers[amlDefinition].SetAt(intValue, index);
                                    else if (ListContainers.ContainsKey(amlDefinition))
                                        ListContainers[amlDefinition].Append(intValue);
                                    else
                                        value = Module.IfDataFactory.CreateIfDataValue(amlDefinition, intValue);
                                }

                                // Add object
                                if (value != null)
                                    AddObjectToComposite(rootObject, value);

                                // index advances once per stored element, so an array with Count 3
                                // is filled at slots 0, 1 and 2.
                                index++;
                            }
                            else
                            {
                                // Same end-of-repetition signal as for strings: the token goes
                                // back and null lets the tag loop stop.
                                if (amlDefinition.Repeatable && amlDefinition.HasTag && !amlDefinition.RepeatTag)
                                {
                                    token = PushBackToken(token);
                                    return null;
                                }

                                // The message names what was expected: a symbol while an enum
                                // still expects names, otherwise a number.
                                if (storedTokenType == IfDataTokenType.TypeSymbol)
                                {
                                    ErrorMessage(token, Resources.kStrIfDataErrorSymbolExpected);
                                }
                                else
                                {
                                    ErrorMessage(token, Resources.kStrIfDataErrorNumberExpected);
                                }

                                return null;
                            }

                            // More array elements expected
                            readNextToken = (amlDefinition.Count != 0) && (amlDefinition.Count > index);

                            // readNextToken stays true while a counted definition has free slots;
                            // example: with Count 3, after the first value index is 1 and 3 > 1
                            // reads on, after the third index is 3 and reading stops. Without
                            // Count, or once full, only a repeatable untagged definition reads a
                            // look-ahead token and keeps going while it has the expected type.
                            if (!readNextToken)
                            {
                                // Multiple tokens aren't expected, leave this level
                                if (!amlDefinition.Repeatable || amlDefinition.HasTag)
                                    break;

                                token = GetNextOptimizedToken();
                                tokenType = (token != null) ? token.TokenType : IfDataTokenType.TypeNone;
                            }
                        } while ((tokenType == storedTokenType) ||
                                 (tokenType == IfDataTokenType.TypeInt && storedTokenType == IfDataTokenType.TypeDouble));

                        // Only a token read ahead is put back
                        if (amlDefinition.Repeatable && !amlDefinition.HasTag)
                            token = PushBackToken(token);
                    }
                    else
                    {
                        // Invalid AML
                        ErrorMessage(token, Resources.kStrIfDataErrorInParsing);
                        return null;
                    }

                    // Go to next tag
                    if ((amlPath != null) && (amlDefinition == amlPath))
                        amlPath = amlPath.NextSibling;

                    // After a positional member the path moves past it and past tagged siblings to
                    // the next positional member; in single-definition mode amlPath is null, so
                    // the next pass finds nothing and the loop ends.
                    amlDefinition = null;

                    while ((amlPath != null) && amlPath.HasTag)
                    {
                        amlPath = amlPath.NextSibling;
                    }
                }
            } while (matchFound);

            // Success returns the parent object passed in, or the union created as root, and
            // callers only test the result against null.
            return rootObject;
        }

        #endregion
    }
}
