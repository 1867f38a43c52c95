/* Native half of ipctrlnet for Linux: the five functions that netctrl.cs imports.
 * Tables are read from /proc/net/tcp and /proc/net/udp; DelTcp closes a socket by
 * sock_diag SOCK_DESTROY over netlink. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>
#include <sys/socket.h>
#include <netinet/in.h>
#include <linux/netlink.h>
#include <linux/sock_diag.h>
#include <linux/inet_diag.h>

typedef struct { unsigned int l_addr, l_port, r_addr, r_port, st; } row;
typedef struct { row *rows; int count; } table;

static table tcp, udp;

/* Kernel state numbers (TCP_ESTABLISHED = 1 ... TCP_NEW_SYN_RECV = 12) to the
 * numbering that netctrl.get_st reads. */
static const int st_map[13] = { 0, 5, 3, 4, 6, 7, 11, 1, 8, 10, 2, 9, 4 };

static int snapshot(const char *path, table *t)
{
    FILE *f = fopen(path, "r");
    char line[512];
    int cap = 0;
    t->count = 0;
    if (!f)
        return 0;
    if (!fgets(line, sizeof line, f)) { /* header */
        fclose(f);
        return 0;
    }
    while (fgets(line, sizeof line, f)) {
        row r;
        if (sscanf(line, " %*d: %x:%x %x:%x %x", &r.l_addr, &r.l_port, &r.r_addr, &r.r_port, &r.st) != 5)
            continue;
        r.st = r.st < 13 ? st_map[r.st] : 0;
        if (t->count == cap) {
            cap = cap ? cap * 2 : 64;
            t->rows = realloc(t->rows, cap * sizeof(row));
        }
        t->rows[t->count++] = r;
    }
    fclose(f);
    return t->count;
}

static int get_row(table *t, int num, int *l_addr, int *l_port, int *r_addr, int *r_port, int *st)
{
    if (num < 0 || num >= t->count)
        return 0;
    *l_addr = t->rows[num].l_addr;
    *l_port = t->rows[num].l_port;
    *r_addr = t->rows[num].r_addr;
    *r_port = t->rows[num].r_port;
    *st = t->rows[num].st;
    return 1;
}

int gettcp_tb(void) { return snapshot("/proc/net/tcp", &tcp); }

int getudp_tb(void) { return snapshot("/proc/net/udp", &udp); }

int get_info(int num, int *l_addr, int *l_port, int *r_addr, int *r_port, int *st)
{
    return get_row(&tcp, num, l_addr, l_port, r_addr, r_port, st);
}

int get_udp_info(int num, int *l_addr, int *l_port, int *r_addr, int *r_port, int *st)
{
    return get_row(&udp, num, l_addr, l_port, r_addr, r_port, st);
}

int DelTcp(int index)
{
    struct {
        struct nlmsghdr nh;
        struct inet_diag_req_v2 req;
    } msg;
    struct {
        struct nlmsghdr nh;
        struct nlmsgerr err;
    } ack;
    struct sockaddr_nl kernel = { .nl_family = AF_NETLINK };
    int fd, ok;
    row *r;

    if (index < 0 || index >= tcp.count)
        return 0;
    r = &tcp.rows[index];
    memset(&msg, 0, sizeof msg);
    msg.nh.nlmsg_len = sizeof msg;
    msg.nh.nlmsg_type = SOCK_DESTROY;
    msg.nh.nlmsg_flags = NLM_F_REQUEST | NLM_F_ACK;
    msg.req.sdiag_family = AF_INET;
    msg.req.sdiag_protocol = IPPROTO_TCP;
    msg.req.idiag_states = ~0u;
    msg.req.id.idiag_sport = htons(r->l_port);
    msg.req.id.idiag_dport = htons(r->r_port);
    msg.req.id.idiag_src[0] = r->l_addr; /* already in network byte order */
    msg.req.id.idiag_dst[0] = r->r_addr;
    msg.req.id.idiag_cookie[0] = msg.req.id.idiag_cookie[1] = INET_DIAG_NOCOOKIE;

    fd = socket(AF_NETLINK, SOCK_RAW | SOCK_CLOEXEC, NETLINK_SOCK_DIAG);
    if (fd < 0)
        return 0;
    ok = sendto(fd, &msg, sizeof msg, 0, (struct sockaddr *)&kernel, sizeof kernel) == sizeof msg
        && recv(fd, &ack, sizeof ack, 0) >= (int)sizeof ack
        && ack.nh.nlmsg_type == NLMSG_ERROR && ack.err.error == 0;
    close(fd);
    return ok;
}
