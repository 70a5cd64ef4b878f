/*
 * Checks DocumentContainer and the wrapping of linked elements. The constructor sets up a host
 * document holding one link instance, which points to a second document and is moved 10 along X.
 * Both documents are registered with the application before the container is built. The tests then
 * check document lookup, mapping points from a link into the host, and the nesting the container
 * keeps for transaction groups, transactions and sub-transactions, which open and close in
 * matching order.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementExtentions.StorageClasses;
using Xunit;

namespace LanmeNo.Tests.ElementExtentions
{
    public class DocumentContainerTests
    {
        private readonly Document _host = new Document("Host") { PathName = "/models/Host.rvt" };
        private readonly Document _link = new Document("Link") { PathName = "/models/Link.rvt" };
        private readonly RevitLinkInstance _linkInstance;
        private readonly DocumentContainer _container;

        public DocumentContainerTests()
        {
            // Both documents are added to the application's open documents.
            _host.Application.Documents.Insert(_host);
            _host.Application.Documents.Insert(_link);
            // The link type carries the link document's file name, and the instance is given this
            // type a few lines below.
            var linkType = _host.AddElement(new ElementType { Name = "Link.rvt" });
            // The translation maps the link point (1, 0, 0) to (11, 0, 0) in the host, as the
            // first test checks.
            _linkInstance = _host.AddElement(new RevitLinkInstance
            {
                LinkDocument = _link,
                Category = Category.GetCategory(_host, BuiltInCategory.OST_RvtLinks),
                Transform = Transform.CreateTranslation(new XYZ(10, 0, 0))
            });
            _linkInstance.ChangeTypeId(linkType.Id);
            // The container is built last, after the link is in place.
            _container = new DocumentContainer(new UIApplication { ActiveUIDocument = new UIDocument(_host) });
        }

        [Fact]
        public void Holds_the_current_document_and_the_documents_linked_into_it()
        {
            Assert.Same(_host, _container.CurrentProjectDocumentInfo.Doc);
            var linked = Assert.Single(_container.LinkedDocumentsInfo);
            Assert.Same(_link, linked.Doc);
            Assert.Same(_linkInstance, linked.LinkDocInst);
            Assert.True(new XYZ(11, 0, 0).IsAlmostEqualTo(linked.OfPointInMainDocument(XYZ.BasisX)));
            // Looking up the link document returns the same info object that is listed above.
            Assert.Same(linked, _container.FindDocumentInfo(_link));

            var linkedWall = _link.AddElement(new Wall());
            Assert.True(_container.IsElementLinked(linkedWall));
            Assert.False(_container.IsElementLinked(_host.AddElement(new Wall())));
        }

        [Fact]
        public void A_linked_element_finds_its_link_when_another_link_is_not_loaded()
        {
            // A second link instance with no document, as a link that is not loaded.
            _host.AddElement(new RevitLinkInstance
            {
                Category = Category.GetCategory(_host, BuiltInCategory.OST_RvtLinks)
            });
            var linkedWall = _link.AddElement(new Wall());

            // The wall is matched to the loaded link, and its point is moved by that link's 10
            // along X.
            var wrapped = Assert.Single(ElementOrLinkedElement.Create(new[] { linkedWall }, _host));

            Assert.Same(_linkInstance, wrapped.LinkedInstance.RevitLinkInstance);
            Assert.True(new XYZ(11, 0, 0).IsAlmostEqualTo(wrapped.TransformPointFromLinkedIfNeeded(XYZ.BasisX)));
        }

        [Fact]
        public void A_transaction_opens_once_and_closes_on_commit_or_roll_back()
        {
            Assert.True(_container.StartTransaction("Export CNC"));
            Assert.True(_host.IsModifiable);
            // While a transaction is open, a second start is refused and returns false.
            Assert.False(_container.StartTransaction("Second"));

            // Kept here because the container sets its Transaction to null once it is committed or
            // rolled back.
            var transaction = _container.Transaction;
            _container.CommitTransaction(rollBack: true);
            Assert.Equal(TransactionStatus.RolledBack, transaction.GetStatus());
            Assert.Null(_container.Transaction);
            Assert.False(_host.IsModifiable);

            Assert.True(_container.StartTransaction("Again"));
            // A normal commit closes the transaction just as a roll back does.
            _container.CommitTransaction(rollBack: false);
            Assert.False(_host.IsModifiable);
        }

        [Fact]
        public void A_sub_transaction_and_a_group_open_once_inside_a_transaction()
        {
            _container.StartTransactionGroup("Group");
            Assert.Equal(TransactionStatus.Started, _container.TransactionGroup.GetStatus());
            _container.StartTransaction("Work");
            // Only one sub-transaction may be open inside the transaction. They close inner first:
            // sub-transaction, then transaction, then group.
            Assert.True(_container.StartSubTransaction());
            Assert.False(_container.StartSubTransaction());

            _container.RollBackSubTransaction();
            Assert.Null(_container.SubTransaction);
            _container.CommitTransaction(rollBack: false);
            _container.CommitTransactionGroup(rollBack: false);
            Assert.Equal(TransactionStatus.Committed, _container.TransactionGroup.GetStatus());
        }
    }
}
