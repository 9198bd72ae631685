/*
 * Exposes the chat server's SOAP operations to the Windows client as ordinary method calls, each
 * in three forms: a blocking call, a Begin method that starts the same request and returns an
 * IAsyncResult, and an End method that finishes it. The blocking and Begin forms pass an operation
 * name and an argument array to the SoapHttpClientProtocol base. The base builds the request from
 * the attributed blocking method of that name, posts it to Url, and returns the decoded reply as
 * an array whose slot 0 holds the return value. The class declares no fields, so all connection
 * settings live in the base, such as Url and Timeout. Most chat operations take a ChatCookie
 * first, while SaveSkin and the Support and LS operations take none.
 */
namespace LorriVex.Chat.WinClient {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.Windows.Forms;
    using System.Web.Services;
    
    /// <summary>
    /// DebuggerStepThrough makes the debugger step over these forwarding methods; the actual
    /// marshaling happens inside the base class either way. The XmlInclude entries register
    /// ChatIdentity and SupportCustomerBase with the XML serializer for every operation. Instances
    /// of those types can then appear in a message where a signature declares another type, marked
    /// with xsi:type. Removing either entry leaves the serializer unable to map such values.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ChatWebServiceSoap", Namespace="http://www.lorrivex.net/namespace/cutechat/")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ChatIdentity))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SupportCustomerBase))]
    public class ChatWebService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// Points every new proxy at a fixed local-machine endpoint. A client aimed at any other
        /// server has to assign Url after construction and before the first call; each request goes
        /// to whatever Url holds at the moment it is sent.
        /// </summary>
        public ChatWebService() {
            this.Url = "http://localhost/LorriVex.ChatWeb/LorriVex_Client/CuteChat/ChatWebService.asmx";
        }
        
        /// <summary>
        /// The base wraps the cookie in an element named after the operation (Wrapped, Literal) and
        /// sends the SOAPAction given first in the attribute. It then waits for the reply on the
        /// calling thread. On a WinForms UI thread the form stays frozen until the server answers
        /// or Timeout lapses. A SOAP fault is thrown here as SoapException, and a transport failure
        /// as WebException.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.lorrivex.net/namespace/cutechat/Connect", RequestNamespace="http://www.lorrivex.net/namespace/cutechat/", ResponseNamespace="http://www.lorrivex.net/namespace/cutechat/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ChatConnectionResponse Connect(ChatCookie cookie) {
            // The string passed to Invoke must equal this method's own name, because the base
            // looks up the attribute and parameter metadata by that string. A misspelt name still
            // compiles and fails only when the call is made.
            object[] results = this.Invoke("Connect", new object[] {
                        cookie});
            // Slot 0 holds the decoded return value and any out parameters would follow it; this
            // operation has none, so only slot 0 is read.
            return ((ChatConnectionResponse)(results[0]));
        }
        
        /// <summary>
        /// Starts the same Connect request without blocking and returns at once. The callback runs
        /// when the reply arrives, possibly on a worker thread rather than the UI thread, so
        /// updating form controls from it needs Control.Invoke or Control.BeginInvoke. asyncState
        /// comes back unchanged through IAsyncResult.AsyncState.
        /// </summary>
        public System.IAsyncResult BeginConnect(ChatCookie cookie, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Connect", new object[] {
                        cookie}, callback, asyncState);
        }
        
        /// <summary>
        /// Takes the IAsyncResult that BeginConnect returned on this same proxy and blocks if the
        /// reply is not in yet. Any fault or transport error from the request is rethrown here, not
        /// from BeginConnect, so error handling for the asynchronous path belongs around this call.
        /// </summary>
        public ChatConnectionResponse EndConnect(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ChatConnectionResponse)(results[0]));
        }
        
        /// <summary>
        /// Void operation, so the result array from Invoke is discarded. A fault still raises an
        /// exception, which is the only sign that the disconnect failed.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.lorrivex.net/namespace/cutechat/Disconnect", RequestNamespace="http://www.lorrivex.net/namespace/cutechat/", ResponseNamespace="http://www.lorrivex.net/namespace/cutechat/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void Disconnect(ChatCookie cookie) {
            this.Invoke("Disconnect", new object[] {
                        cookie});
        }
        
        public System.IAsyncResult BeginDisconnect(ChatCookie cookie, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Disconnect", new object[] {
                        cookie}, callback, asyncState);
        }
        
        /// <summary>
        /// Still has to be called after BeginDisconnect even though it returns nothing. It is the
        /// only point where an error from the asynchronous disconnect becomes visible.
        /// </summary>
        public void EndDisconnect(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <summary>
        /// Sends three values in declared order: cookie, text, imtouser. The array below must keep
        /// that order, because the base matches array slots to the attributed parameters by
        /// position. Swapping text and imtouser would still compile, since both are strings, but
        /// would send each value under the other's element name.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.lorrivex.net/namespace/cutechat/SendEmotion", RequestNamespace="http://www.lorrivex.net/namespace/cutechat/", ResponseNamespace="http://www.lorrivex.net/namespace/cutechat/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ChatResponse SendEmotion(ChatCookie cookie, string text, string imtouser) {
            object[] results = this.Invoke("SendEmotion", new object[] {
                        cookie,
                        text,
                        imtouser});
            return ((ChatResponse)(results[0]));
        }
        
        /// <summary>
        /// BeginInvoke reads its metadata from the operation named in the string, not from this
        /// method's signature. The array here therefore has to mirror SendEmotion's parameter order
        /// exactly, with callback and state kept outside it.
        /// </summary>
        public System.IAsyncResult BeginSendEmotion(ChatCookie cookie, string text, string imtouser, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SendEmotion", new object[] {
                        cookie,
                        text,
                        imtouser}, callback, asyncState);
        }
        
        public ChatResponse EndSendEmotion(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ChatResponse)(results[0]));
        }
        
        /// <summary>
        /// Passes a ChatMessage, which the serializer writes as nested XML, together with the
        /// outsyncitem flag. The reply type is ChatSyncResponse, the same type Sync returns.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.lorrivex.net/namespace/cutechat/SendMessage", RequestNamespace="http://www.lorrivex.net/namespace/cutechat/", ResponseNamespace="http://www.lorrivex.net/namespace/cutechat/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ChatSyncResponse SendMessage(ChatCookie cookie, ChatMessage message, bool outsyncitem) {
            object[] results = this.Invoke("SendMessage", new object[] {
                        cookie,
                        message,
                        outsyncitem});
            return ((ChatSyncResponse)(results[0]));
        }
        
        /// <summary>
        /// Each call sends its own request. When several BeginSendMessage calls overlap, nothing in
        /// this proxy orders their completions, and each reply is matched to its caller only
        /// through its own IAsyncResult.
        /// </summary>
        public System.IAsyncResult BeginSendMessage(ChatCookie cookie, ChatMessage message, bool outsyncitem, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SendMessage", new object[] {
                        cookie,
                        message,
                        outsyncitem}, callback, asyncState);
        }
        
        public ChatSyncResponse EndSendMessage(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ChatSyncResponse)(results[0]));
        }
        
        /// <summary>
        /// Takes only the cookie and returns a ChatSyncResponse. Every call is a full HTTP round
        /// trip. When the call is repeated, the Begin/End pair keeps the calling thread free while
        /// each request is outstanding.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.lorrivex.net/namespace/cutechat/Sync", RequestNamespace="http://www.lorrivex.net/namespace/cutechat/", ResponseNamespace="http://www.lorrivex.net/namespace/cutechat/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ChatSyncResponse Sync(ChatCookie cookie) {
            object[] results = this.Invoke("Sync", new object[] {
                        cookie});
            return ((ChatSyncResponse)(results[0]));
        }
        
        /// <summary>
        /// Nothing here prevents two Sync requests for the same cookie from being in flight at
        /// once. A second BeginSync simply sends another request.
        /// </summary>
        public System.IAsyncResult BeginSync(ChatCookie cookie, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Sync", new object[] {
                        cookie}, callback, asyncState);
        }
        
        /// <summary>
        /// Blocks if the reply has not arrived yet. Calling it from the completion callback, where
        /// the operation is already complete, returns without waiting.
        /// </summary>
        public ChatSyncResponse EndSync(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ChatSyncResponse)(results[0]));
        }
        
        /// <summary>
        /// Cookie-only request whose whole reply is decoded into a single ChatLoadUsersResponse
        /// before the method returns. Nothing is streamed or paged at this level.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.lorrivex.net/namespace/cutechat/LoadUsers", RequestNamespace="http://www.lorrivex.net/namespace/cutechat/", ResponseNamespace="http://www.lorrivex.net/namespace/cutechat/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ChatLoadUsersResponse LoadUsers(ChatCookie cookie) {
            object[] results = this.Invoke("LoadUsers", new object[] {
                        cookie});
            return ((ChatLoadUsersResponse)(results[0]));
        }
        
        public System.IAsyncResult BeginLoadUsers(ChatCookie cookie, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("LoadUsers", new object[] {
                        cookie}, callback, asyncState);
        }
        
        public ChatLoadUsersResponse EndLoadUsers(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ChatLoadUsersResponse)(results[0]));
        }
        
        /// <summary>
        /// Same one-argument shape as LoadUsers, but bound to its own SOAPAction and reply type.
        /// Because the operation is chosen only by the string in Invoke, copying LoadUsers' string
        /// here would still compile but would send the wrong action and fail the cast on the reply.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.lorrivex.net/namespace/cutechat/LoadContacts", RequestNamespace="http://www.lorrivex.net/namespace/cutechat/", ResponseNamespace="http://www.lorrivex.net/namespace/cutechat/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ChatLoadContactsResponse LoadContacts(ChatCookie cookie) {
            object[] results = this.Invoke("LoadContacts", new object[] {
                        cookie});
            return ((ChatLoadContactsResponse)(results[0]));
        }
        
        public System.IAsyncResult BeginLoadContacts(ChatCookie cookie, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("LoadContacts", new object[] {
                        cookie}, callback, asyncState);
        }
        
        public ChatLoadContactsResponse EndLoadContacts(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ChatLoadContactsResponse)(results[0]));
        }
        
        /// <summary>
        /// status travels as a plain string element. This proxy checks it against no list of
        /// values, so whatever text the caller passes reaches the server as-is.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.lorrivex.net/namespace/cutechat/SetOnlineStatus", RequestNamespace="http://www.lorrivex.net/namespace/cutechat/", ResponseNamespace="http://www.lorrivex.net/namespace/cutechat/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ChatResponse SetOnlineStatus(ChatCookie cookie, string status) {
            object[] results = this.Invoke("SetOnlineStatus", new object[] {
                        cookie,
                        status});
            return ((ChatResponse)(results[0]));
        }
        
        public System.IAsyncResult BeginSetOnlineStatus(ChatCookie cookie, string status, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SetOnlineStatus", new object[] {
                        cookie,
                        status}, callback, asyncState);
        }
        
        public ChatResponse EndSetOnlineStatus(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ChatResponse)(results[0]));
        }
        
        /// <summary>
        /// userid goes out as xs:int text; the value 42, for example, becomes the element content
        /// 42. AddContact, RemoveContact and BlockContact all take the id in the second slot, after
        /// the cookie.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.lorrivex.net/namespace/cutechat/AddContact", RequestNamespace="http://www.lorrivex.net/namespace/cutechat/", ResponseNamespace="http://www.lorrivex.net/namespace/cutechat/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ChatResponse AddContact(ChatCookie cookie, int userid) {
            object[] results = this.Invoke("AddContact", new object[] {
                        cookie,
                        userid});
            return ((ChatResponse)(results[0]));
        }
        
        public System.IAsyncResult BeginAddContact(ChatCookie cookie, int userid, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AddContact", new object[] {
                        cookie,
                        userid}, callback, asyncState);
        }
        
        public ChatResponse EndAddContact(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ChatResponse)(results[0]));
        }
        
        /// <summary>
        /// Counterpart of AddContact under a different action. The ChatResponse carries the
        /// server's answer. No contact list is kept here, so any local view of contacts has to be
        /// updated by the caller.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.lorrivex.net/namespace/cutechat/RemoveContact", RequestNamespace="http://www.lorrivex.net/namespace/cutechat/", ResponseNamespace="http://www.lorrivex.net/namespace/cutechat/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ChatResponse RemoveContact(ChatCookie cookie, int userid) {
            object[] results = this.Invoke("RemoveContact", new object[] {
                        cookie,
                        userid});
            return ((ChatResponse)(results[0]));
        }
        
        public System.IAsyncResult BeginRemoveContact(ChatCookie cookie, int userid, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RemoveContact", new object[] {
                        cookie,
                        userid}, callback, asyncState);
        }
        
        public ChatResponse EndRemoveContact(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ChatResponse)(results[0]));
        }
        
        /// <summary>
        /// Two independent flags follow the id, block and then keepcontact. Both are bool, so
        /// passing them in swapped order compiles and sends a different request. Callers must keep
        /// the declared order, and the Begin form repeats the same order.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.lorrivex.net/namespace/cutechat/BlockContact", RequestNamespace="http://www.lorrivex.net/namespace/cutechat/", ResponseNamespace="http://www.lorrivex.net/namespace/cutechat/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ChatResponse BlockContact(ChatCookie cookie, int userid, bool block, bool keepcontact) {
            object[] results = this.Invoke("BlockContact", new object[] {
                        cookie,
                        userid,
                        block,
                        keepcontact});
            return ((ChatResponse)(results[0]));
        }
        
        public System.IAsyncResult BeginBlockContact(ChatCookie cookie, int userid, bool block, bool keepcontact, System.AsyncCallback callback, object asyncState) {
            // Array order cookie, userid, block, keepcontact has to match the attributed
            // BlockContact parameters slot for slot.
            return this.BeginInvoke("BlockContact", new object[] {
                        cookie,
                        userid,
                        block,
                        keepcontact}, callback, asyncState);
        }
        
        public ChatResponse EndBlockContact(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ChatResponse)(results[0]));
        }
        
        /// <summary>
        /// Sends a name/value pair with the cookie. The operation is void, so failure shows only as
        /// an exception, never as a response object to inspect.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.lorrivex.net/namespace/cutechat/SetPrivateProperty", RequestNamespace="http://www.lorrivex.net/namespace/cutechat/", ResponseNamespace="http://www.lorrivex.net/namespace/cutechat/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SetPrivateProperty(ChatCookie cookie, string name, string val) {
            this.Invoke("SetPrivateProperty", new object[] {
                        cookie,
                        name,
                        val});
        }
        
        public System.IAsyncResult BeginSetPrivateProperty(ChatCookie cookie, string name, string val, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SetPrivateProperty", new object[] {
                        cookie,
                        name,
                        val}, callback, asyncState);
        }
        
        public void EndSetPrivateProperty(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <summary>
        /// Same three-value shape as SetPrivateProperty; the two differ only in the operation name
        /// string. That string is what selects the SOAPAction and wrapper element the server sees.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.lorrivex.net/namespace/cutechat/SetPublicProperty", RequestNamespace="http://www.lorrivex.net/namespace/cutechat/", ResponseNamespace="http://www.lorrivex.net/namespace/cutechat/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SetPublicProperty(ChatCookie cookie, string name, string val) {
            this.Invoke("SetPublicProperty", new object[] {
                        cookie,
                        name,
                        val});
        }
        
        public System.IAsyncResult BeginSetPublicProperty(ChatCookie cookie, string name, string val, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SetPublicProperty", new object[] {
                        cookie,
                        name,
                        val}, callback, asyncState);
        }
        
        public void EndSetPublicProperty(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <summary>
        /// Cookie-only request returning a ChatResponse. The request names no command, so which one
        /// is rejected is not stated in the SOAP body.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.lorrivex.net/namespace/cutechat/RejectCurrentCommand", RequestNamespace="http://www.lorrivex.net/namespace/cutechat/", ResponseNamespace="http://www.lorrivex.net/namespace/cutechat/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ChatResponse RejectCurrentCommand(ChatCookie cookie) {
            object[] results = this.Invoke("RejectCurrentCommand", new object[] {
                        cookie});
            return ((ChatResponse)(results[0]));
        }
        
        public System.IAsyncResult BeginRejectCurrentCommand(ChatCookie cookie, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RejectCurrentCommand", new object[] {
                        cookie}, callback, asyncState);
        }
        
        public ChatResponse EndRejectCurrentCommand(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ChatResponse)(results[0]));
        }
        
        /// <summary>
        /// Identifies the other party by a username string, unlike the contact operations above,
        /// which take an int id.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.lorrivex.net/namespace/cutechat/InvitePrivateChat", RequestNamespace="http://www.lorrivex.net/namespace/cutechat/", ResponseNamespace="http://www.lorrivex.net/namespace/cutechat/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ChatResponse InvitePrivateChat(ChatCookie cookie, string username) {
            object[] results = this.Invoke("InvitePrivateChat", new object[] {
                        cookie,
                        username});
            return ((ChatResponse)(results[0]));
        }
        
        public System.IAsyncResult BeginInvitePrivateChat(ChatCookie cookie, string username, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("InvitePrivateChat", new object[] {
                        cookie,
                        username}, callback, asyncState);
        }
        
        public ChatResponse EndInvitePrivateChat(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ChatResponse)(results[0]));
        }
        
        /// <summary>
        /// Same argument and reply shapes as InvitePrivateChat, under a distinct action name. Only
        /// the string in Invoke tells the two apart.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.lorrivex.net/namespace/cutechat/InviteIntoPrivate", RequestNamespace="http://www.lorrivex.net/namespace/cutechat/", ResponseNamespace="http://www.lorrivex.net/namespace/cutechat/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ChatResponse InviteIntoPrivate(ChatCookie cookie, string username) {
            object[] results = this.Invoke("InviteIntoPrivate", new object[] {
                        cookie,
                        username});
            return ((ChatResponse)(results[0]));
        }
        
        public System.IAsyncResult BeginInviteIntoPrivate(ChatCookie cookie, string username, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("InviteIntoPrivate", new object[] {
                        cookie,
                        username}, callback, asyncState);
        }
        
        public ChatResponse EndInviteIntoPrivate(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ChatResponse)(results[0]));
        }
        
        /// <summary>
        /// Carries only the cookie, so the request does not name which invitation it accepts.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.lorrivex.net/namespace/cutechat/AcceptPrivateChat", RequestNamespace="http://www.lorrivex.net/namespace/cutechat/", ResponseNamespace="http://www.lorrivex.net/namespace/cutechat/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ChatResponse AcceptPrivateChat(ChatCookie cookie) {
            object[] results = this.Invoke("AcceptPrivateChat", new object[] {
                        cookie});
            return ((ChatResponse)(results[0]));
        }
        
        public System.IAsyncResult BeginAcceptPrivateChat(ChatCookie cookie, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AcceptPrivateChat", new object[] {
                        cookie}, callback, asyncState);
        }
        
        public ChatResponse EndAcceptPrivateChat(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ChatResponse)(results[0]));
        }
        
        /// <summary>
        /// The reply is decoded from repeated elements into a ChatMessage array. targetid,
        /// offlineonly, maxid and count are sent exactly as given, with no range check here; a
        /// count of 0 or a negative maxid reaches the server unchanged. The operation string must
        /// match the service's action and element names character for character, spelling included.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.lorrivex.net/namespace/cutechat/GetInstantMessgages", RequestNamespace="http://www.lorrivex.net/namespace/cutechat/", ResponseNamespace="http://www.lorrivex.net/namespace/cutechat/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ChatMessage[] GetInstantMessgages(ChatCookie cookie, int targetid, bool offlineonly, int maxid, int count) {
            object[] results = this.Invoke("GetInstantMessgages", new object[] {
                        cookie,
                        targetid,
                        offlineonly,
                        maxid,
                        count});
            return ((ChatMessage[])(results[0]));
        }
        
        /// <summary>
        /// Five values go in the array ahead of callback and state. Their order must mirror the
        /// blocking method, because the base matches slots to parameters by position; targetid,
        /// maxid and count are all int and can be swapped without a compiler error.
        /// </summary>
        public System.IAsyncResult BeginGetInstantMessgages(ChatCookie cookie, int targetid, bool offlineonly, int maxid, int count, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetInstantMessgages", new object[] {
                        cookie,
                        targetid,
                        offlineonly,
                        maxid,
                        count}, callback, asyncState);
        }
        
        public ChatMessage[] EndGetInstantMessgages(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ChatMessage[])(results[0]));
        }
        
        /// <summary>
        /// Sends an option name and value with the cookie. Nothing here inspects the cookie or
        /// checks rights, so any permission decision is left to the server, and a refusal comes
        /// back in the ChatResponse or as a fault.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.lorrivex.net/namespace/cutechat/AdminChangeChannelOption", RequestNamespace="http://www.lorrivex.net/namespace/cutechat/", ResponseNamespace="http://www.lorrivex.net/namespace/cutechat/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ChatResponse AdminChangeChannelOption(ChatCookie cookie, string name, string val) {
            object[] results = this.Invoke("AdminChangeChannelOption", new object[] {
                        cookie,
                        name,
                        val});
            return ((ChatResponse)(results[0]));
        }
        
        public System.IAsyncResult BeginAdminChangeChannelOption(ChatCookie cookie, string name, string val, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AdminChangeChannelOption", new object[] {
                        cookie,
                        name,
                        val}, callback, asyncState);
        }
        
        public ChatResponse EndAdminChangeChannelOption(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ChatResponse)(results[0]));
        }
        
        /// <summary>
        /// The only chat operation here without a cookie: the skin string is the whole request
        /// body. The request therefore does not itself state whose skin is being saved.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.lorrivex.net/namespace/cutechat/SaveSkin", RequestNamespace="http://www.lorrivex.net/namespace/cutechat/", ResponseNamespace="http://www.lorrivex.net/namespace/cutechat/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SaveSkin(string skin) {
            this.Invoke("SaveSkin", new object[] {
                        skin});
        }
        
        public System.IAsyncResult BeginSaveSkin(string skin, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SaveSkin", new object[] {
                        skin}, callback, asyncState);
        }
        
        public void EndSaveSkin(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <summary>
        /// filedata is written as base64 text, so the body grows by about a third: 3,000 bytes
        /// become 4,000 characters, and a 3 MB file becomes roughly 4 MB plus the envelope. The
        /// whole array is held in memory and sent in one request, so a large file lengthens the
        /// blocking call and can run past Timeout.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.lorrivex.net/namespace/cutechat/OperatorSendFile", RequestNamespace="http://www.lorrivex.net/namespace/cutechat/", ResponseNamespace="http://www.lorrivex.net/namespace/cutechat/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ChatResponse OperatorSendFile(ChatCookie cookie, string filename, string filemime, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] filedata) {
            object[] results = this.Invoke("OperatorSendFile", new object[] {
                        cookie,
                        filename,
                        filemime,
                        filedata});
            return ((ChatResponse)(results[0]));
        }
        
        /// <summary>
        /// This parameter lacks the base64Binary attribute, but encoding follows the metadata of
        /// OperatorSendFile, which BeginInvoke names. The wire format is therefore the same as in
        /// the blocking form.
        /// </summary>
        public System.IAsyncResult BeginOperatorSendFile(ChatCookie cookie, string filename, string filemime, byte[] filedata, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("OperatorSendFile", new object[] {
                        cookie,
                        filename,
                        filemime,
                        filedata}, callback, asyncState);
        }
        
        public ChatResponse EndOperatorSendFile(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ChatResponse)(results[0]));
        }
        
        /// <summary>
        /// Unboxes the bool from slot 0. A false return and a thrown exception are different
        /// outcomes: the first means the server replied with false, the second that no usable reply
        /// was obtained.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.lorrivex.net/namespace/cutechat/SupportLogin", RequestNamespace="http://www.lorrivex.net/namespace/cutechat/", ResponseNamespace="http://www.lorrivex.net/namespace/cutechat/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool SupportLogin(string username, string password) {
            object[] results = this.Invoke("SupportLogin", new object[] {
                        username,
                        password});
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginSupportLogin(string username, string password, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SupportLogin", new object[] {
                        username,
                        password}, callback, asyncState);
        }
        
        public bool EndSupportLogin(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Takes no arguments, yet an empty object array still has to be passed so that the base
        /// sees a parameter list of length zero.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.lorrivex.net/namespace/cutechat/SupportInit", RequestNamespace="http://www.lorrivex.net/namespace/cutechat/", ResponseNamespace="http://www.lorrivex.net/namespace/cutechat/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SupportInit() {
            this.Invoke("SupportInit", new object[0]);
        }
        
        public System.IAsyncResult BeginSupportInit(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SupportInit", new object[0], callback, asyncState);
        }
        
        public void EndSupportInit(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <summary>
        /// Returns a bool. No arguments are sent, so nothing in the SOAP body tells the server who
        /// is asking.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.lorrivex.net/namespace/cutechat/SupportIsLogon", RequestNamespace="http://www.lorrivex.net/namespace/cutechat/", ResponseNamespace="http://www.lorrivex.net/namespace/cutechat/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool SupportIsLogon() {
            object[] results = this.Invoke("SupportIsLogon", new object[0]);
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginSupportIsLogon(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SupportIsLogon", new object[0], callback, asyncState);
        }
        
        public bool EndSupportIsLogon(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Argument-free, like every LS operation. Unlike Connect, it takes no ChatCookie and
        /// returns SupportConnectionResponse rather than ChatConnectionResponse.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.lorrivex.net/namespace/cutechat/LSConnect", RequestNamespace="http://www.lorrivex.net/namespace/cutechat/", ResponseNamespace="http://www.lorrivex.net/namespace/cutechat/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SupportConnectionResponse LSConnect() {
            object[] results = this.Invoke("LSConnect", new object[0]);
            return ((SupportConnectionResponse)(results[0]));
        }
        
        public System.IAsyncResult BeginLSConnect(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("LSConnect", new object[0], callback, asyncState);
        }
        
        public SupportConnectionResponse EndLSConnect(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SupportConnectionResponse)(results[0]));
        }
        
        /// <summary>
        /// Argument-free, returning SupportSyncResponse. As with Sync, each call is a separate HTTP
        /// round trip, and the Begin/End pair avoids holding the caller's thread between them.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.lorrivex.net/namespace/cutechat/LSSync", RequestNamespace="http://www.lorrivex.net/namespace/cutechat/", ResponseNamespace="http://www.lorrivex.net/namespace/cutechat/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SupportSyncResponse LSSync() {
            object[] results = this.Invoke("LSSync", new object[0]);
            return ((SupportSyncResponse)(results[0]));
        }
        
        public System.IAsyncResult BeginLSSync(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("LSSync", new object[0], callback, asyncState);
        }
        
        public SupportSyncResponse EndLSSync(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SupportSyncResponse)(results[0]));
        }
        
        /// <summary>
        /// Void and argument-free, so only an exception signals that the request failed.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.lorrivex.net/namespace/cutechat/LSDisconnect", RequestNamespace="http://www.lorrivex.net/namespace/cutechat/", ResponseNamespace="http://www.lorrivex.net/namespace/cutechat/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void LSDisconnect() {
            this.Invoke("LSDisconnect", new object[0]);
        }
        
        public System.IAsyncResult BeginLSDisconnect(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("LSDisconnect", new object[0], callback, asyncState);
        }
        
        public void EndLSDisconnect(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <summary>
        /// Sends a single bool as xs:boolean text; true and false are both passed through
        /// unaltered.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.lorrivex.net/namespace/cutechat/LSSetReady", RequestNamespace="http://www.lorrivex.net/namespace/cutechat/", ResponseNamespace="http://www.lorrivex.net/namespace/cutechat/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void LSSetReady(bool ready) {
            this.Invoke("LSSetReady", new object[] {
                        ready});
        }
        
        public System.IAsyncResult BeginLSSetReady(bool ready, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("LSSetReady", new object[] {
                        ready}, callback, asyncState);
        }
        
        public void EndLSSetReady(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <summary>
        /// The parameters are named name and value here, whereas SetPublicProperty uses name and
        /// val. In a wrapped literal request the parameter names become the child element names, so
        /// renaming either parameter changes the XML the server receives.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.lorrivex.net/namespace/cutechat/LSSetPublicProperty", RequestNamespace="http://www.lorrivex.net/namespace/cutechat/", ResponseNamespace="http://www.lorrivex.net/namespace/cutechat/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void LSSetPublicProperty(string name, string value) {
            this.Invoke("LSSetPublicProperty", new object[] {
                        name,
                        value});
        }
        
        public System.IAsyncResult BeginLSSetPublicProperty(string name, string value, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("LSSetPublicProperty", new object[] {
                        name,
                        value}, callback, asyncState);
        }
        
        public void EndLSSetPublicProperty(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <summary>
        /// Same shape as LSSetPublicProperty. Only the operation name changes the action and
        /// wrapper element.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.lorrivex.net/namespace/cutechat/LSSetPrivateProperty", RequestNamespace="http://www.lorrivex.net/namespace/cutechat/", ResponseNamespace="http://www.lorrivex.net/namespace/cutechat/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void LSSetPrivateProperty(string name, string value) {
            this.Invoke("LSSetPrivateProperty", new object[] {
                        name,
                        value});
        }
        
        public System.IAsyncResult BeginLSSetPrivateProperty(string name, string value, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("LSSetPrivateProperty", new object[] {
                        name,
                        value}, callback, asyncState);
        }
        
        public void EndLSSetPrivateProperty(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <summary>
        /// customerid is a Guid, written into the request as its 36-character hyphenated text form.
        /// The reply type is SupportWaitResponse, a type no other operation here returns.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.lorrivex.net/namespace/cutechat/LSAcceptWait", RequestNamespace="http://www.lorrivex.net/namespace/cutechat/", ResponseNamespace="http://www.lorrivex.net/namespace/cutechat/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SupportWaitResponse LSAcceptWait(System.Guid customerid) {
            object[] results = this.Invoke("LSAcceptWait", new object[] {
                        customerid});
            return ((SupportWaitResponse)(results[0]));
        }
        
        public System.IAsyncResult BeginLSAcceptWait(System.Guid customerid, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("LSAcceptWait", new object[] {
                        customerid}, callback, asyncState);
        }
        
        public SupportWaitResponse EndLSAcceptWait(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SupportWaitResponse)(results[0]));
        }
        
        /// <summary>
        /// Argument order is operatorid, customerid, locationid, which LSTransferOperator shares. A
        /// swap involving the Guid is caught by the compiler, but operatorid and locationid are
        /// both int and can be exchanged unnoticed.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.lorrivex.net/namespace/cutechat/LSInviteOperator", RequestNamespace="http://www.lorrivex.net/namespace/cutechat/", ResponseNamespace="http://www.lorrivex.net/namespace/cutechat/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SupportResponse LSInviteOperator(int operatorid, System.Guid customerid, int locationid) {
            object[] results = this.Invoke("LSInviteOperator", new object[] {
                        operatorid,
                        customerid,
                        locationid});
            return ((SupportResponse)(results[0]));
        }
        
        public System.IAsyncResult BeginLSInviteOperator(int operatorid, System.Guid customerid, int locationid, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("LSInviteOperator", new object[] {
                        operatorid,
                        customerid,
                        locationid}, callback, asyncState);
        }
        
        public SupportResponse EndLSInviteOperator(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SupportResponse)(results[0]));
        }
        
        /// <summary>
        /// Same parameters, order and SupportResponse reply as LSInviteOperator, under its own
        /// action name.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.lorrivex.net/namespace/cutechat/LSTransferOperator", RequestNamespace="http://www.lorrivex.net/namespace/cutechat/", ResponseNamespace="http://www.lorrivex.net/namespace/cutechat/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SupportResponse LSTransferOperator(int operatorid, System.Guid customerid, int locationid) {
            object[] results = this.Invoke("LSTransferOperator", new object[] {
                        operatorid,
                        customerid,
                        locationid});
            return ((SupportResponse)(results[0]));
        }
        
        public System.IAsyncResult BeginLSTransferOperator(int operatorid, System.Guid customerid, int locationid, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("LSTransferOperator", new object[] {
                        operatorid,
                        customerid,
                        locationid}, callback, asyncState);
        }
        
        public SupportResponse EndLSTransferOperator(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SupportResponse)(results[0]));
        }
        
        /// <summary>
        /// Leads with customerid, unlike LSInviteOperator and LSTransferOperator. The array below
        /// follows this method's own order, so its slots line up with the attributed parameters.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.lorrivex.net/namespace/cutechat/LSTransferCustomer", RequestNamespace="http://www.lorrivex.net/namespace/cutechat/", ResponseNamespace="http://www.lorrivex.net/namespace/cutechat/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SupportResponse LSTransferCustomer(System.Guid customerid, int operatorid, int locationid) {
            object[] results = this.Invoke("LSTransferCustomer", new object[] {
                        customerid,
                        operatorid,
                        locationid});
            return ((SupportResponse)(results[0]));
        }
        
        public System.IAsyncResult BeginLSTransferCustomer(System.Guid customerid, int operatorid, int locationid, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("LSTransferCustomer", new object[] {
                        customerid,
                        operatorid,
                        locationid}, callback, asyncState);
        }
        
        public SupportResponse EndLSTransferCustomer(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SupportResponse)(results[0]));
        }
        
        /// <summary>
        /// Takes only the customer Guid and returns SupportResponse. No operator or location is
        /// sent with this request.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.lorrivex.net/namespace/cutechat/LSInviteCustomer", RequestNamespace="http://www.lorrivex.net/namespace/cutechat/", ResponseNamespace="http://www.lorrivex.net/namespace/cutechat/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SupportResponse LSInviteCustomer(System.Guid customerid) {
            object[] results = this.Invoke("LSInviteCustomer", new object[] {
                        customerid});
            return ((SupportResponse)(results[0]));
        }
        
        public System.IAsyncResult BeginLSInviteCustomer(System.Guid customerid, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("LSInviteCustomer", new object[] {
                        customerid}, callback, asyncState);
        }
        
        public SupportResponse EndLSInviteCustomer(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SupportResponse)(results[0]));
        }
        
        /// <summary>
        /// Takes an int feedback id and returns SupportResponse. LSDeleteFeedback has the identical
        /// signature, so only the operation string separates reading from deleting.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.lorrivex.net/namespace/cutechat/LSReadFeedback", RequestNamespace="http://www.lorrivex.net/namespace/cutechat/", ResponseNamespace="http://www.lorrivex.net/namespace/cutechat/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SupportResponse LSReadFeedback(int feedbackid) {
            object[] results = this.Invoke("LSReadFeedback", new object[] {
                        feedbackid});
            return ((SupportResponse)(results[0]));
        }
        
        public System.IAsyncResult BeginLSReadFeedback(int feedbackid, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("LSReadFeedback", new object[] {
                        feedbackid}, callback, asyncState);
        }
        
        public SupportResponse EndLSReadFeedback(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SupportResponse)(results[0]));
        }
        
        /// <summary>
        /// Same shape as LSReadFeedback. A wrong string in Invoke would silently send the other
        /// action, which here would delete instead of read.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.lorrivex.net/namespace/cutechat/LSDeleteFeedback", RequestNamespace="http://www.lorrivex.net/namespace/cutechat/", ResponseNamespace="http://www.lorrivex.net/namespace/cutechat/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SupportResponse LSDeleteFeedback(int feedbackid) {
            object[] results = this.Invoke("LSDeleteFeedback", new object[] {
                        feedbackid});
            return ((SupportResponse)(results[0]));
        }
        
        public System.IAsyncResult BeginLSDeleteFeedback(int feedbackid, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("LSDeleteFeedback", new object[] {
                        feedbackid}, callback, asyncState);
        }
        
        public SupportResponse EndLSDeleteFeedback(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SupportResponse)(results[0]));
        }
        
        /// <summary>
        /// Argument-free. The reply is decoded from repeated elements into a SupportSession array.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.lorrivex.net/namespace/cutechat/LSGetMySessions", RequestNamespace="http://www.lorrivex.net/namespace/cutechat/", ResponseNamespace="http://www.lorrivex.net/namespace/cutechat/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SupportSession[] LSGetMySessions() {
            object[] results = this.Invoke("LSGetMySessions", new object[0]);
            return ((SupportSession[])(results[0]));
        }
        
        public System.IAsyncResult BeginLSGetMySessions(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("LSGetMySessions", new object[0], callback, asyncState);
        }
        
        public SupportSession[] EndLSGetMySessions(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SupportSession[])(results[0]));
        }
        
        /// <summary>
        /// The parameter is spelled customerId with a capital I, unlike customerid elsewhere.
        /// Because parameter names become element names, that spelling is what appears in this
        /// request, so it has to stay as written.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.lorrivex.net/namespace/cutechat/LSGetCustomerSessions", RequestNamespace="http://www.lorrivex.net/namespace/cutechat/", ResponseNamespace="http://www.lorrivex.net/namespace/cutechat/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SupportSession[] LSGetCustomerSessions(System.Guid customerId) {
            object[] results = this.Invoke("LSGetCustomerSessions", new object[] {
                        customerId});
            return ((SupportSession[])(results[0]));
        }
        
        public System.IAsyncResult BeginLSGetCustomerSessions(System.Guid customerId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("LSGetCustomerSessions", new object[] {
                        customerId}, callback, asyncState);
        }
        
        public SupportSession[] EndLSGetCustomerSessions(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SupportSession[])(results[0]));
        }
        
        /// <summary>
        /// Sends an entire SupportSession back as the argument, re-serialized into the request. A
        /// session received from LSGetMySessions, LSGetCustomerSessions or LSSearchSessions can be
        /// passed straight in.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.lorrivex.net/namespace/cutechat/LSGetSessionMessages", RequestNamespace="http://www.lorrivex.net/namespace/cutechat/", ResponseNamespace="http://www.lorrivex.net/namespace/cutechat/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ChatMessage[] LSGetSessionMessages(SupportSession session) {
            object[] results = this.Invoke("LSGetSessionMessages", new object[] {
                        session});
            return ((ChatMessage[])(results[0]));
        }
        
        public System.IAsyncResult BeginLSGetSessionMessages(SupportSession session, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("LSGetSessionMessages", new object[] {
                        session}, callback, asyncState);
        }
        
        public ChatMessage[] EndLSGetSessionMessages(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ChatMessage[])(results[0]));
        }
        
        /// <summary>
        /// Creates a note from three strings and returns nothing, so the new note's id is not
        /// available from this call. LSUpdateNote takes a whole SupportNote, and LSDeleteNote takes
        /// an int id.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.lorrivex.net/namespace/cutechat/LSCreateNote", RequestNamespace="http://www.lorrivex.net/namespace/cutechat/", ResponseNamespace="http://www.lorrivex.net/namespace/cutechat/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void LSCreateNote(string title, string content, string color) {
            this.Invoke("LSCreateNote", new object[] {
                        title,
                        content,
                        color});
        }
        
        public System.IAsyncResult BeginLSCreateNote(string title, string content, string color, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("LSCreateNote", new object[] {
                        title,
                        content,
                        color}, callback, asyncState);
        }
        
        public void EndLSCreateNote(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <summary>
        /// Sends the full SupportNote object. The server receives whatever state the object holds
        /// at the time of the call.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.lorrivex.net/namespace/cutechat/LSUpdateNote", RequestNamespace="http://www.lorrivex.net/namespace/cutechat/", ResponseNamespace="http://www.lorrivex.net/namespace/cutechat/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void LSUpdateNote(SupportNote note) {
            this.Invoke("LSUpdateNote", new object[] {
                        note});
        }
        
        public System.IAsyncResult BeginLSUpdateNote(SupportNote note, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("LSUpdateNote", new object[] {
                        note}, callback, asyncState);
        }
        
        public void EndLSUpdateNote(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <summary>
        /// Void delete by int id, so only an exception reports that the request failed.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.lorrivex.net/namespace/cutechat/LSDeleteNote", RequestNamespace="http://www.lorrivex.net/namespace/cutechat/", ResponseNamespace="http://www.lorrivex.net/namespace/cutechat/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void LSDeleteNote(int noteid) {
            this.Invoke("LSDeleteNote", new object[] {
                        noteid});
        }
        
        public System.IAsyncResult BeginLSDeleteNote(int noteid, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("LSDeleteNote", new object[] {
                        noteid}, callback, asyncState);
        }
        
        public void EndLSDeleteNote(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <summary>
        /// Argument-free. The request carries no count or filter, so the size of the returned
        /// SupportLog array is decided entirely by the server.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.lorrivex.net/namespace/cutechat/LSGetRecentLogs", RequestNamespace="http://www.lorrivex.net/namespace/cutechat/", ResponseNamespace="http://www.lorrivex.net/namespace/cutechat/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SupportLog[] LSGetRecentLogs() {
            object[] results = this.Invoke("LSGetRecentLogs", new object[0]);
            return ((SupportLog[])(results[0]));
        }
        
        public System.IAsyncResult BeginLSGetRecentLogs(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("LSGetRecentLogs", new object[0], callback, asyncState);
        }
        
        public SupportLog[] EndLSGetRecentLogs(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SupportLog[])(results[0]));
        }
        
        /// <summary>
        /// Six criteria in fixed order. from and to go out as xs:dateTime text, and the serializer
        /// marks UTC, local and unspecified DateTime values differently, so the same clock time can
        /// denote different instants on the server. registered is a plain bool, so a request cannot
        /// express "either".
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.lorrivex.net/namespace/cutechat/LSSearchSessions", RequestNamespace="http://www.lorrivex.net/namespace/cutechat/", ResponseNamespace="http://www.lorrivex.net/namespace/cutechat/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SupportSession[] LSSearchSessions(string operatorname, string customername, bool registered, string ipaddress, System.DateTime from, System.DateTime to) {
            object[] results = this.Invoke("LSSearchSessions", new object[] {
                        operatorname,
                        customername,
                        registered,
                        ipaddress,
                        from,
                        to});
            return ((SupportSession[])(results[0]));
        }
        
        public System.IAsyncResult BeginLSSearchSessions(string operatorname, string customername, bool registered, string ipaddress, System.DateTime from, System.DateTime to, System.AsyncCallback callback, object asyncState) {
            // The six values must follow the blocking method's order. operatorname, customername
            // and ipaddress are all strings, so a swap among them compiles but searches on the
            // wrong fields.
            return this.BeginInvoke("LSSearchSessions", new object[] {
                        operatorname,
                        customername,
                        registered,
                        ipaddress,
                        from,
                        to}, callback, asyncState);
        }
        
        /// <summary>
        /// The IAsyncResult has to be the one returned by BeginLSSearchSessions on this proxy. The
        /// decoded SupportSession array comes from slot 0, and any fault raised during the search
        /// is rethrown here.
        /// </summary>
        public SupportSession[] EndLSSearchSessions(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SupportSession[])(results[0]));
        }
    }
}
